using System.Collections;
using System;
using UnityEngine;

public class DemoPlayMp3WithBeatDetection : MonoBehaviour 
{
	public static int flow =0;
	public static AudioSource SongWithBeatDetection = null;
	/// <summary>
	/// Song count is read in Start and InitThis; LastSong and NextSong wrap using this stored value
	/// rather than a fresh count.
	/// </summary>
	public int SongNumber	;
	public static int PlayNumber;
	public bool init_ok = false;
	public bool Loading=false;
	
	// Use this for initialization
	void Start () 
	{
		flow = 0;
		PlayNumber = 0;
		SongNumber =  plugins.GetSongNumber() ;
		Loading =false;
	}
	 
	// Update is called once per frame
	void Update () 
	{
		switch( flow )
		{
		case 0:
		break;
		case 1:
		break;
		case 2:
		break;
		case 3:
		break;
		case 4:
		break;
		case 5:
		break;
		case 6:
		break;
		case 7:		
		break;
		case 8:
		break;
		case 9:
		break;
		case 10:
		break;
		
		// Destroy takes effect at the end of the frame, so flow moves past 99 to keep this step
		// from repeating.
		case 99:
		Destroy( this );
		flow++;
		break;
		}
	}
	
	public void InitThis()
	{
		flow = 0;
		PlayNumber = 0;
		SongNumber =  plugins.GetSongNumber() ;
		Loading =false;

	}
    IEnumerator init_song( int num )
    {
        if (SongWithBeatDetection == null)
        {
            SongWithBeatDetection = gameObject.AddComponent<AudioSource>();
        }
		
		// The indicator is shown at the origin and parked at x 2000 when loading ends, on success
		// or failure.
		Game.obj("Music screen/music load").transform.localPosition = new Vector3(0f,0f,0f);
		Loading = true;
		
		string getPath = plugins.RandomGetPath2( num );
		if( getPath.Equals( string.Empty ) )
		{
			//---同 WWW 讀不到: 下一個 frame 再結束---//
			yield return 0;
			init_ok=false;
			Game.obj("Music screen/music load").transform.localPosition = new Vector3(2000f,0f,0f);
			Loading=false;
			yield break;
		}
        
        

		string path = "file://" + getPath;
        path = path.Replace(" ", "%20");
		
        WWW www = new WWW(path);

        yield return www;

        if (www.size > 0)
        {
            SongWithBeatDetection.clip = www.GetAudioClip(false, false, AudioType.MPEG);
            init_ok = true;
			SongWithBeatDetection.pan = 1;
            // Each new song starts at the volume last set on the music screen.
            SongWithBeatDetection.volume = DemoMusicControl.valume;
        	SongWithBeatDetection.Play();
			flow = 2;
        }
        else
        {
			init_ok=false;
        }        
        
        Game.obj("Music screen/music load").transform.localPosition = new Vector3(2000f,0f,0f);
		Loading=false;
    }
	
	public void PlayMp3( int num )
	{
        // Only a playing source is torn down; a paused one stays and init_song reuses it.
        if(  SongWithBeatDetection != null && SongWithBeatDetection.isPlaying)
        {
			SongWithBeatDetection.Stop();
        	Destroy(SongWithBeatDetection.clip);
        	Destroy(SongWithBeatDetection);
			SongWithBeatDetection=null;
        }
        
		PlayNumber = num;
		StartCoroutine( init_song( num ));
    }
	
	public void SetVolume(float vol)
	{
        // With no source yet, the shared volume is left unchanged here.
        if (SongWithBeatDetection == null)
        {
            return;
        }
        
		DemoMusicControl.valume = vol;
        SongWithBeatDetection.volume = vol;
	}
	
	public void Pause()
	{
        if (SongWithBeatDetection == null)
        {
            return;
        }
        
		if( SongWithBeatDetection.isPlaying )
		{
		    SongWithBeatDetection.Pause();
		}
	}
	
	public void Resume()
	{
        if (SongWithBeatDetection == null)
        {
            return;
        }
        
		if( SongWithBeatDetection.isPlaying == false)
		{

        	SongWithBeatDetection.Play();
		}
	}
	
	public void LastSong()
	{
		flow = 0;
        if( SongWithBeatDetection != null && SongWithBeatDetection.isPlaying)
        {
			SongWithBeatDetection.Stop();
        	Destroy(SongWithBeatDetection.clip);
        	Destroy(SongWithBeatDetection);
			SongWithBeatDetection=null;
        }

		PlayNumber--;
		// Wraps backwards: with 5 songs, index 0 becomes 4.
		if( PlayNumber < 0) PlayNumber = ( SongNumber - 1 );
		StartCoroutine( init_song( PlayNumber ));
	}
	
	public void NextSong()
	{
		flow = 0;
        if( SongWithBeatDetection != null && SongWithBeatDetection.isPlaying)
        {
			SongWithBeatDetection.Stop();
        	Destroy(SongWithBeatDetection.clip);
        	Destroy(SongWithBeatDetection);
			SongWithBeatDetection=null;
        }


		PlayNumber++;
		// Wraps forwards: with 5 songs, index 4 becomes 0.
		if( PlayNumber >= SongNumber ) PlayNumber = 0;
		StartCoroutine( init_song( PlayNumber ));
    }



}
