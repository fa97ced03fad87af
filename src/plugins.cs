/*
 * Static wrapper that forwards calls to Java methods on the current Android activity through JNI.
 * It covers Bluetooth state, sensor readings, MP3 playback and dialogs. Every member uses the
 * shared JavaObject field. That field holds the current activity only after init has run, and
 * startBT is the shown member that calls init. Before that, calls go to the UnityPlayer class
 * wrapper set by the field initializer.
 */
using UnityEngine;

public class plugins
{
    /// <summary>
    /// Shared by all members and reassigned by init, so later calls use whatever init last stored.
    /// </summary>
    public static AndroidJavaClass JavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static AndroidJavaObject JavaObject = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static void init()
    {
        JavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Reads UnityPlayer's static currentActivity field, which is the object that the named
        // Java methods are called on.
        JavaObject = JavaClass.GetStatic<AndroidJavaObject>("currentActivity");
    }
    public static void startBT()
    {
        // Only refreshes the JNI handles; nothing else happens on start.
        init();

    }

    public static void stopBT()
    {

    }

    public static bool BT_connected
    {
        // Each read makes a fresh JNI call, so the value is never cached.
        get { return JavaObject.Call<bool>("get_BT_connected"); }
    }

    public static void StartComWireLite()
    {
        JavaObject.Call("StartComWireLite");
    }

    public static void write(int cmd)
    {
        JavaObject.Call("write",cmd);
    }

    public static void write_open_command()
    {
        JavaObject.Call("write_open_command");
    }

    public static void init_sensor()
    {
        JavaObject.Call("init_sensor");
    }

    public static float GX
    {
        get { return JavaObject.Call<float>("get_GX"); }
    }

    public static float GY
    {
        get { return JavaObject.Call<float>("get_GY"); }
    }

    /// <summary>
    /// Unlike GX and GY, the Z reading is exposed as a method.
    /// </summary>
    public static float get_GZ()
    {
        return JavaObject.Call<float>("get_GZ");
    }

    public static void destroy_sensor()
    {
        JavaObject.Call("destroy_sensor");
    }

    public static bool RandomPlayMP3Init()
    {
        return JavaObject.Call<bool>("RandomPlayMP3Init");
    }
    public static bool RandomPlayMP3()
    {
        return JavaObject.Call<bool>("RandomPlayMP3");
    }

    public static void RandomPlayNumber(int num)
    {
        JavaObject.Call("RandomPlayNumber",num);
    }

    public static void RandomPauseMP3()
    {
        JavaObject.Call("RandomPauseMP3");
    }

    public static void RandomResumeMP3()
    {
        JavaObject.Call("RandomResumeMP3");
    }

    public static void RandomStopMP3()
    {
        JavaObject.Call("RandomStopMP3");
    }

    public static void RandomPageUp()
    {
        JavaObject.Call("RandomPageUp");
    }

    public static void RandomPageDown()
    {
        JavaObject.Call("RandomPageDown");
    }

    public static string RandomGetPath()
    {
        return JavaObject.Call<string>("RandomGetPath");
    }

    public static string RandomGetPath2(int n)
    {
        return JavaObject.Call<string>("RandomGetPath2",n);
    }

    public static void RandomMP3SetValume(float val)
    {
        JavaObject.Call("RandomMP3SetValume",val);
    }


    public static void show_dialog()
    {
        // Passes the activity object itself as the argument to its own show_dialog method.
        JavaObject.Call("show_dialog",JavaObject);
    }

    public static string GetMp3Name()
    {
        return JavaObject.Call<string>("GetMp3Name");
    }

    public static string GetName2(int num)
    {
        return  JavaObject.Call<string>("GetName2",num);
    }

    public static int GetSongNumber()
    {
        return JavaObject.Call<int>("GetSongNumber");
    }

    public static void RunCopyMp3(int n)
    {
	}

	public static int GetCopyMp3Status()
	{
        // Returns 0 without making any Java call.
        return 0;
	}

}
