/*
 * Runs the music screen. Each frame it routes input to one of four handlers, depending on whether
 * the volume ball is being dragged, the song list is open, or music is playing. Playback goes
 * through one of two back ends, chosen by the static BEAT_DETECTION_MODE: the
 * DemoPlayMp3WithBeatDetection component on the same screen, or the native plugins calls.
 * Beat-detection loads are asynchronous, so WaitSongInitOk polls the loader and only then switches
 * the screen into its playing state. DemoMusicListView reports a chosen row back through
 * ExitListViewPage, and the static music_on, SongListMode and valume are visible to other
 * components.
 */
using UnityEngine;
using System.Collections;

public class DemoMusicControl : MonoBehaviour
{
	public static bool music_on =false;
	/// <summary>
	/// True while a finger or the mouse drags the volume ball; while it is set, Update runs only
	/// touch_move_button.
	/// </summary>
	bool button_hold =false;
    bool first_start=false;
	public static bool SongListMode;
	/// <summary>
	/// Volume in the range 0..1, shared with DemoPlayMp3WithBeatDetection, which applies it to each
	/// newly loaded song.
	/// </summary>
	public static float valume = 0.5f;
	/// <summary>
	/// Seconds left before SongListMode clears after the list closes; while this is positive, no
	/// touches are handled.
	/// </summary>
	public static float ExitListDelayTime;
	int SongNumber;
	int RecordSongNumber;
	public static int SpeakEccectFlow;
	DemoMusicListView listview;
	public static bool BEAT_DETECTION_MODE;
	DemoPlayMp3WithBeatDetection vDemoPlayMp3WithBeatDetection;
	/// <summary>
	/// Direction that WaitSongInitOk steps in when a load fails: 1 goes to LastSong, and any other
	/// value goes to NextSong.
	/// </summary>
	int LastOrNextSong;
	/// <summary>
	/// Name recorded when a touch began on the list's cancel button; CheckTouch3 closes the list
	/// only when a release on that button matches it.
	/// </summary>
	string Touch3_BeginTouch=string.Empty;
	int SongAnimationCount;
	
	void Awake()
	{
		Game.obj("Music screen/music valume ball").transform.localPosition =new Vector3(0f,-185f,980f);
	}
	
	// Use this for initialization
	void Start () 
	{
		button_hold=false;first_start=false;
        ExitListDelayTime =0;
        SongNumber=0;
        RecordSongNumber=0;
        SongAnimationCount =1;
        SpeakEccectFlow =0;
        // music_on is static and may still be true from an earlier visit, so playback is paused
        // before the flags below are reset.
        stop_play();
        listview = Game.obj("Music screen").GetComponent<DemoMusicListView>();
        vDemoPlayMp3WithBeatDetection = Game.obj("Music screen").GetComponent<DemoPlayMp3WithBeatDetection>();
        Game.obj("Music screen/music list bg").transform.localPosition =new Vector3(2000f,0f,290f);
        SongListMode =false;
		set_volume(0.5f);
		music_on =false;
	}

	
	// Update is called once per frame
	void Update () 
    {
        if (button_hold ==false)
        {
			if( SongListMode == true )
			{
				// Closing the list starts a 0.5 s countdown; input is skipped until it reaches
				// zero, then normal touch handling resumes.
				if( ExitListDelayTime >0)
				{
            		ExitListDelayTime -= Time.deltaTime;
                	if(ExitListDelayTime <=0)
					{
						ExitListDelayTime =0;
						SongListMode =false;
					}
				}
				else
				{
					CheckTouch3 ();
				}
			}
			else
			{
            	if( music_on == false)
				{
					CheckTouch();
				}
            	else
				{
					CheckTouch2();
				}
			}
		}
		else
		{						
			touch_move_button();
		}
	}
	
	/// <summary>
	/// Maps a 0..1 volume onto the ball's x track, which runs from -310 to 0 for the lower half and
	/// from 0 to 350 for the upper half, then passes the volume to the active player. For example,
	/// 0.25 gives 310*0.5-310 = -155, and 0.75 gives 350*0.25*2 = 175.
	/// </summary>
	void set_volume(float vol)
	{		
		valume=vol;
		if(valume ==0.5f)
		{
			Game.obj("Music screen/music valume ball").transform.localPosition =new Vector3(0f,-185f,980f);		
		}
		else if(valume < 0.5f)
		{
			Game.obj("Music screen/music valume ball").transform.localPosition =new Vector3( 310f*valume*2f - 310f,-185f,980f);				
		}			
		else if(valume > 0.5f) 
		{
			Game.obj("Music screen/music valume ball").transform.localPosition =new Vector3( 350f*(valume-0.5f)*2f,-185f,980f);				
		}
	if( BEAT_DETECTION_MODE )
		{
			vDemoPlayMp3WithBeatDetection.SetVolume( valume );
		}
		else
		{
            if( !DemoVar.DEBUG_MODE ) plugins.RandomMP3SetValume( valume );
		}
	}
	
	/// <summary>
	/// Inverse of set_volume: turns a ball x in -310..350 back into a volume. x = -155 gives
	/// 155/310*0.5 = 0.25, and x = 175 gives 175/350*0.5+0.5 = 0.75.
	/// </summary>
	void set_volume2(float x)
	{		
		Game.obj("Music screen/music valume ball").transform.localPosition =new Vector3( x ,-185f,980f);
		
        if(x==0f)
		{
			valume = 0.5f;
		}
        else if(x < 0f)
		{
			valume = (x-(-310f))/310f *0.5f  ;
		}			
        else if(x > 0f) 
		{
			valume = x/350 * 0.5f +0.5f ;
		}
		
		if( BEAT_DETECTION_MODE )
		{
			vDemoPlayMp3WithBeatDetection.SetVolume( valume );
		}
		else
		{
            if( !DemoVar.DEBUG_MODE ) plugins.RandomMP3SetValume( valume );
		}
	}
	
	void CheckTouch() 
    {
        string vTouch = Game.get_touch();
        if (vTouch == "music icon 02")
        {
			// When DemoVar.APP_BAD_VERSION is 1, the tap is ignored, and the early return also
			// skips the volume-ball check for this frame.
			if( DemoVar.APP_BAD_VERSION == 1 )
			{
				return;
			}
			start_play();
        	demo_send_command.send2( 0x33a0 |  SongAnimationCount );
        }
        else if (vTouch == "Music screen BackMenu")
        {
            DemoVar.ScreenStatus = 8;
            gameObject.AddComponent("DemoChangeScreen");
        }
        else if( vTouch == "music touch song list")
		{
			if( DemoVar.APP_BAD_VERSION == 1 )
			{
				return;
			}

            if (DemoVar.DEBUG_MODE)
            {
            }
            else
            {
                // Row names are fetched from the plugin again each time the list opens; in
                // DEBUG_MODE or with zero songs, AddItem is not called and the list opens with its
                // previous rows.
                SongNumber = plugins.GetSongNumber();
                if( SongNumber != 0 )
                {
                    string[] filename = new string[SongNumber];
                    for (int i = 0; i < SongNumber; i++)
                    {
                        filename[i] = plugins.GetName2(i);
                    }
                    listview.AddItem(filename);
                }
            }
			Game.obj("Music screen/music list bg").transform.localPosition =new Vector3(0f,-21f,290f);
			SongListMode =true;
		}
        if (Game.get_touch_began() == "music valume ball")
        {
            button_hold = true;
        }
	}
	
	void CheckTouch2() 
    {
        string vTouch = Game.get_touch();
        if (vTouch == "music icon 02")
        {
			if( DemoVar.APP_BAD_VERSION == 1 )
			{
				return;
			}
			stop_play();
			demo_send_command.send2(0x338a );
        }
        else if (vTouch == "Music screen BackMenu")
        {
            DemoVar.ScreenStatus = 8;
            gameObject.AddComponent("DemoChangeScreen");
        }
        else if( vTouch == "music icon 01")
        {
			if( DemoVar.APP_BAD_VERSION == 1 )
			{
				return;
			}
			LastSong();
            SongAnimationCount--;
            if (SongAnimationCount < 1) SongAnimationCount = 3;
        	demo_send_command.send2( 0x33a0 |  SongAnimationCount );
        }
		
        else if( vTouch == "music icon 03")
        {
			if( DemoVar.APP_BAD_VERSION == 1 )
			{
				return;
			}
			NextSong();
            SongAnimationCount++;
            if (SongAnimationCount > 3) SongAnimationCount = 1;
        	demo_send_command.send2( 0x33a0 |  SongAnimationCount );
        }
        else if( vTouch == "music touch song list")
		{
			if( DemoVar.APP_BAD_VERSION == 1 )
			{
				return;
			}
			
            if( !DemoVar.DEBUG_MODE)
            {
                SongNumber = plugins.GetSongNumber();
                if (SongNumber != 0)
                {
                    string[] filename = new string[SongNumber];
                    for (int i = 0; i < SongNumber; i++)
                    {
                        filename[i] = plugins.GetName2(i);
                    }
                    listview.AddItem(filename);
                }
            }
            
			Game.obj("Music screen/music list bg").transform.localPosition =new Vector3(0f,-21f,290f);
			SongListMode =true;
		}
        if (Game.get_touch_began() == "music valume ball")
        {
	        button_hold = true;
        }
	}
	
	/// <summary>
	/// Handles input while the list is open: only the cancel button counts, and only when its
	/// release matches a press recorded earlier.
	/// </summary>
	void CheckTouch3() 
    {
		string vTouch = Game.get_touch();
        if (vTouch == "music list cancel btn" && Touch3_BeginTouch==vTouch )
        {
			Game.obj("Music screen/music list bg").transform.localPosition =new Vector3(2000f,0f,290f);
			ExitListDelayTime =0.5f;
			Touch3_BeginTouch = string.Empty;
		}
		// The press is recorded after the release check, so a release is only matched against a
		// press seen in an earlier frame.
		vTouch = Game.get_touch_began();
        if (vTouch == "music list cancel btn")
        {
        	Touch3_BeginTouch = vTouch ;
		}
	}

	/// <summary>
	/// Ends the drag when any touch ends or the left mouse button is released. Otherwise it follows
	/// the pointer's x, clamped to the track ends -310 and 350.
	/// </summary>
	void touch_move_button()
	{
		foreach(Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Ended)
            {
				button_hold=false;
				return;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            button_hold =false;
            return;
        }		
		Vector3 Move =  Game.get_touch_move() ;
		
		if(Move.x < -310)Move.x=-310;
		if(Move.x > 350)Move.x=350;
		
		set_volume2( Move.x  );
		
		
		return;
	}
	
	/// <summary>
	/// Called by DemoMusicListView with the chosen row index. It hides the list, starts the same
	/// 0.5 s input pause as cancel, and plays that song.
	/// </summary>
	public void ExitListViewPage( int SongNumber )
	{
		RecordSongNumber = SongNumber;
		Game.obj("Music screen/music list bg").transform.localPosition =new Vector3(2000f,0f,290f);
		ExitListDelayTime =0.5f;
		
		if( BEAT_DETECTION_MODE )
		{
			music_on=false;
        	MusicEffectBarAction.flow = 99;
			
			vDemoPlayMp3WithBeatDetection.PlayMp3( RecordSongNumber );
			LastOrNextSong = 2;
			StartCoroutine( WaitSongInitOk() );
		}
		else
		{
			if( DemoVar.DEBUG_MODE)
			{
			}
			else
			{
                plugins.RandomPlayNumber(RecordSongNumber);
				MusicOnScreen();
				first_start = true;
			}
		}
	}
	
	/// <summary>
	/// Once a song has started, this only resumes playback. Otherwise it starts song 0 in beat mode
	/// or a plugin-chosen song, and returns with nothing changed if the device reports no songs. In
	/// DEBUG_MODE it only switches the screen to its playing look.
	/// </summary>
	public void start_play()
	{
		if( first_start == true )
		{
			MusicOnScreen();
            if (!DemoVar.DEBUG_MODE) Resume();
		}
		else
		{
            if (!DemoVar.DEBUG_MODE)
            {
                int SongNumber = plugins.GetSongNumber();
                if (SongNumber == 0) return;
			    if( BEAT_DETECTION_MODE )
			    {
				    vDemoPlayMp3WithBeatDetection.PlayMp3( 0 );
					LastOrNextSong = 1;
					StartCoroutine( WaitSongInitOk() );
			    }
			    else
			    {
				    if (plugins.RandomPlayMP3() == false)
				    {
					    return;
				    }
				    MusicOnScreen();
				    first_start = true;
			    }
            }
            else
            {
            	MusicOnScreen();
            	first_start = true;
            }
		}
	}
	
    void MusicOnScreen()
    {
		music_on = true;
		if( GetComponent<MusicEffectBarAction>() == null ) gameObject.AddComponent("MusicEffectBarAction");
        demo_send_command.send2(0x3385);
		v2d.ChangeSp( Game.obj("Music screen/music icon 02"),"music_btn_pause" );
    }

    public void stop_play()
    {
		v2d.ChangeSp( Game.obj("Music screen/music icon 02"),"music_btn_play" );
		
        if (music_on == true)
        {
            Pause();
			music_on=false;
            MusicEffectBarAction.flow = 99;
        }
    }
	
	/// <summary>
	/// Polls once per frame until the loader finishes. On failure it steps one more song in the
	/// remembered direction, which starts a new wait, so it keeps stepping until a song loads.
	/// </summary>
	IEnumerator WaitSongInitOk()
	{
		while(vDemoPlayMp3WithBeatDetection.Loading)
		{
			yield return 0;
		}
		if( vDemoPlayMp3WithBeatDetection.init_ok )
		{
			MusicOnScreen();
			first_start =true;
		}
		else
		{
			if( LastOrNextSong == 1)
			{
				LastSong();
			}
			else
			{
				NextSong();
			}
		}
	}
	
	void Pause()
	{
		if( BEAT_DETECTION_MODE )
		{
			vDemoPlayMp3WithBeatDetection.Pause();
		}
		else
		{
            plugins.RandomPauseMP3();		
		}
	}
	void Resume()
	{
		if( BEAT_DETECTION_MODE )
		{
			vDemoPlayMp3WithBeatDetection.Resume();
		}		
		else
		{
            plugins.RandomResumeMP3();
		}
	}

	/// <summary>
	/// In beat mode the screen leaves its playing state until the new song loads; the plugin path
	/// switches songs directly.
	/// </summary>
	void LastSong()
	{
		if( BEAT_DETECTION_MODE )
		{
			music_on=false;
        	MusicEffectBarAction.flow = 99;
			vDemoPlayMp3WithBeatDetection.LastSong();
			LastOrNextSong = 1;
			StartCoroutine( WaitSongInitOk() );
		}
		else
		{
            plugins.RandomPageUp();
		}
	}
	
	void NextSong()
	{
		if( BEAT_DETECTION_MODE )
		{
			music_on=false; 
        	MusicEffectBarAction.flow = 99;
			vDemoPlayMp3WithBeatDetection.NextSong();
			LastOrNextSong = 2;
			StartCoroutine( WaitSongInitOk() );
		}
		else
		{
            plugins.RandomPageDown();
		}
	}
}
