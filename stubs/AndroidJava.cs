// Stand-in for Unity's bridge to Android (AndroidJavaClass, AndroidJavaObject) and for the phone's
// Java activity that the app's plugins class calls: the robot's Bluetooth link, the accelerometer
// and the music player. Call and Call<T> run the activity's method of that name; each action is
// printed ("robot 0x5500", "music play 1 b.mp3", ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		// as on a phone, a call on the UnityPlayer class itself fails
		protected virtual object Invoke(string methodName, object[] args)
		{
			throw new InvalidOperationException("AndroidJavaException: java.lang.NoSuchMethodError: no method " + methodName + " on com.unity3d.player.UnityPlayer");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// The class name is ignored and GetStatic gives the one Phone activity for any field name;
		/// Unity loads the named Java class and reads the named static field.
		/// </summary>
		public AndroidJavaClass(string className) { }

		// "currentActivity"
		public T GetStatic<T>(string fieldName) { return (T)(object)Phone.Activity; }
	}
}

public class Phone : UnityEngine.AndroidJavaObject
{
	public static readonly Phone Activity = new Phone();
	public static string MusicFolder = "music";
	public static bool BtConnected = true;
	public static float GX, GY, GZ;

	List<string> songs;
	int song;

	protected override object Invoke(string methodName, object[] args)
	{
		return GetType().GetMethod(methodName).Invoke(this, args);
	}

	public bool get_BT_connected() { return BtConnected; }
	public void StartComWireLite() { }

	public void write(int cmd) { Console.WriteLine("robot 0x" + cmd.ToString("X4")); }
	public void write_open_command() { Console.WriteLine("robot open"); }

	public void init_sensor() { }
	public void destroy_sensor() { }
	public float get_GX() { return GX; }
	public float get_GY() { return GY; }
	public float get_GZ() { return GZ; }

	// the *.mp3 files of the music folder, sorted by name, as found at the first look
	List<string> Songs()
	{
		if (songs == null) {
			songs = new List<string>(Directory.GetFiles(MusicFolder, "*.mp3"));
			songs.Sort(StringComparer.Ordinal);
		}
		return songs;
	}

	public int GetSongNumber() { return Songs().Count; }
	public string GetName2(int n) { return Path.GetFileName(Songs()[n]); }
	public string RandomGetPath2(int n) { return n >= 0 && n < Songs().Count ? Songs()[n] : string.Empty; }
	public string RandomGetPath() { return RandomGetPath2(song); }
	public string GetMp3Name() { return Songs().Count == 0 ? string.Empty : GetName2(song); }
	public bool RandomPlayMP3Init() { return Songs().Count > 0; }
	public bool RandomPlayMP3() { return Play(song); }
	public void RandomPlayNumber(int n) { Play(n); }
	public void RandomPageUp() { Play((song + Songs().Count - 1) % Math.Max(1, Songs().Count)); }
	public void RandomPageDown() { Play((song + 1) % Math.Max(1, Songs().Count)); }
	public void RandomPauseMP3() { Console.WriteLine("music pause"); }
	public void RandomResumeMP3() { Console.WriteLine("music resume"); }
	public void RandomStopMP3() { Console.WriteLine("music stop"); }

	public void RandomMP3SetValume(float v)
	{
		Console.WriteLine("music volume " + v.ToString("0.##", CultureInfo.InvariantCulture));
	}

	public void show_dialog(object activity) { Console.WriteLine("dialog opens"); }

	bool Play(int n)
	{
		if (n < 0 || n >= Songs().Count) return false;
		song = n;
		Console.WriteLine("music play " + n + " " + GetName2(n));
		return true;
	}
}
