using UnityEngine;
using System.Collections;

public class DemoPlayDeviceMp3 : MonoBehaviour {

	bool init_ok,stop_flag;
	public bool CanStart;
    public AudioSource song;
    
	void Start () 
    {
		init_ok = false;
        stop_flag =false;
        CanStart = false;
	}
	
	void Update () 
    {
        // After loading, and once CanStart is set, playback restarts whenever the position reads
        // 0, until Stop sets stop_flag.
        if (init_ok == true && stop_flag==false && CanStart == true)
        {
            if(song.time == 0)
            {
                play();
            }
        }
    }
    
    IEnumerator init_song( string FileName )
    {
        if (song == null)
        {
            song = gameObject.AddComponent<AudioSource>();
        }
        
        string getPath = string.Empty;
        if( DemoMusicControl.BEAT_DETECTION_MODE )
        {
        	getPath = plugins.RandomGetPath2( DemoPlayMp3WithBeatDetection.PlayNumber );
        }
        else
        {
        	getPath = plugins.RandomGetPath2( DemoDJControl2.PlaySong );
        }
        
        
		string path = "file://" + getPath;
        // Spaces are escaped because the path is used as a URL.
        path = path.Replace(" ", "%20");
		
        WWW www = new WWW(path);

        yield return www;

        if (www.size > 0)
        {
            song.clip = www.GetAudioClip(false, false, AudioType.MPEG);
            init_ok = true;
			DemoDJControl2.flow =4;
        }
        else
        {
            DemoDJControl2.flow = 82;
            // An empty read signals flow 82 and removes this component.
            Destroy(this);
        }   
    }
    
	public void init ( string FileName)
	{
		StartCoroutine( init_song( FileName ));	
	}
    public void play()
    {
       	song.pan = 1;
       	song.volume = 0.5f;
        stop_flag =false;
        song.Play();
    }
	public void Stop()
    {
        stop_flag=true;
        song.Stop();
        Destroy(song.clip);
        Destroy(song);
		song=null;
		// Removes the clip, the source and this component, so playing again needs a new instance.
		Destroy(this);
    }

    public void NormalPlay()
    {
        song.pitch = 1;
    }
    public void FastPlay()
    {
        song.pitch = 2;
    }
    public void BackwardPlay()
    {
        song.pitch = -1;
    }
    public void SetPitch( float pitch )
    {
        song.pitch = pitch;
    }
    public float GetPitch( )
    {
        return song.pitch;
    }
    public void SetVolume(float v)
    {
        song.volume = v;
    }
}
