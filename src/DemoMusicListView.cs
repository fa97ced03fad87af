/*
 * Fills a one-column ListView with song names. When a row is activated, it passes that row's index
 * to the DJ screen if DemoVar.ScreenStatus is 7, or to the music screen otherwise.
 */
using System;
using Endgame;
using UnityEngine;

public class DemoMusicListView : MonoBehaviour
{
	
	public Endgame.ListView ListView;
	bool isBug2;
	
	void Start () 
    {
        ListView.ItemActivate += new System.EventHandler(OnItemActivated);
	}
	
	// Update is called once per frame
	void Update () 
    {       
	}

    void AddColumnHeader( string title )
    {
		Endgame.ColumnHeader ch = new Endgame.ColumnHeader();
        ch.Text = title;
        ch.Width = 965;
        ListView.Columns.Add( ch );
    }
    void AddListViewItem( string name )
    {
		ListView.Items.Add( new Endgame.ListViewItem( name ));
    }
	
	/// <summary>
	/// Rebuilds the list from scratch on every call. A list of exactly two names gets an empty
	/// third row and sets isBug2, and OnItemActivated then ignores that row at index 2.
	/// </summary>
	public void AddItem( string[] filename )
    {
        clear();
        ListView.SuspendLayout();
        AddColumnHeader("File Name");
        ListView.ResumeLayout();
        ListView.SuspendLayout();
        if (filename.Length != 2)
        {
            isBug2 = false;
            for (int i = 0; i < filename.Length; i++)
            {
                AddListViewItem(filename[i]);
            }
        }
        else
        {
            isBug2 = true;
            for (int i = 0; i < filename.Length; i++)
            {
                AddListViewItem(filename[i]);
            }
            AddListViewItem(string.Empty);
        }
		ListView.ResumeLayout();
	}
	
	public void clear()
    {
        ListView.SuspendLayout();
        ListView.Columns.Clear();
        ListView.ResumeLayout();
        ListView.SuspendLayout();
        ListView.Items.Clear();
        ListView.ResumeLayout();
    }
	
    void OnItemActivated(object sender, System.EventArgs e)
    {
        Endgame.ListView list = (Endgame.ListView)sender;
        // Takes the first selected item as the activated row.
        Endgame.ListViewItem SelectedItem = list.SelectedItems[0];
        if (isBug2 == true && SelectedItem.Index == 2) return;
        
        // Status 7 routes the index to DemoDJControl2.PlayListMusic; if the target screen lacks
        // its component, the selection is dropped with no further action.
        if (DemoVar.ScreenStatus == 7)
        {
            DemoDJControl2 vDemoDJControl2 = Game.obj("Dj Screen").GetComponent<DemoDJControl2>();
            if (vDemoDJControl2 != null) vDemoDJControl2.PlayListMusic(SelectedItem.Index);
        }
		else
		{
			DemoMusicControl vDemoMusicControl = Game.obj("Music screen").GetComponent<DemoMusicControl>();
			if (vDemoMusicControl != null) vDemoMusicControl.ExitListViewPage(SelectedItem.Index);
		}
    }
}
