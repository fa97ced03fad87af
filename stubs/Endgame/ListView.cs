// Stand-in for Endgame's ListView, a Unity UI asset that no registry serves: a list of columns and
// items; Pick(n), the touchscreen's double tap on item n, selects it and raises ItemActivate.
using System;
using System.Collections.Generic;

namespace Endgame
{
	public class ColumnHeader
	{
		public string Text;
		public int Width;
	}

	public class ListViewItem
	{
		public string Text;
		public int Index { get; internal set; }
		public ListViewItem(string text) { Text = text; }
	}

	public class ListViewItemCollection : List<ListViewItem>
	{
		public new void Add(ListViewItem item)
		{
			item.Index = Count;
			base.Add(item);
		}
	}

	public class ListView
	{
		public event EventHandler ItemActivate;
		public readonly List<ColumnHeader> Columns = new List<ColumnHeader>();
		public readonly ListViewItemCollection Items = new ListViewItemCollection();
		public readonly List<ListViewItem> SelectedItems = new List<ListViewItem>();

		public void SuspendLayout() { }
		public void ResumeLayout() { }

		public void Pick(int n)
		{
			if (n < 0 || n >= Items.Count) return;
			SelectedItems.Clear();
			SelectedItems.Add(Items[n]);
			if (ItemActivate != null) ItemActivate(this, EventArgs.Empty);
		}
	}
}
