// The start program. Unity would load the app's scene and run its frames; this does that part and
// no more: it makes the scene's objects with the scripts the scene carries, then runs frames and
// touches from typed lines (see README.md). Arguments: [MUSIC_FOLDER [DATA_FOLDER]].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// The first argument names the music folder and the second the data folder; each defaults to a
// folder under the current directory and is made absolute.
string music = Path.GetFullPath(args.Length > 0 ? args[0] : "music");
string data = Path.GetFullPath(args.Length > 1 ? args[1] : "data");
// Both folders are created before use, and CreateDirectory leaves a folder that already exists as
// it is.
Directory.CreateDirectory(music);
Directory.CreateDirectory(data);
// Phone lists its *.mp3 songs from the music folder, and the app writes its files, such as
// recorded WAVs, under the data folder.
Phone.MusicFolder = music;
Application.persistentDataPath = data;

// the scene, the camera's scripts first
GameObject camera = GameObject.Find("Main Camera");
camera.AddComponent<Camera>();
camera.AddComponent<DemoInit>();
camera.AddComponent<demo_send_command>();
camera.AddComponent<DemoSendOpenCommand>();
camera.AddComponent<DemoSleepSwitchCntrol>();
camera.AddComponent<DemoInitBackKeyLocation>();
GameObject.Find("BT status").AddComponent<DemoBtStatusAction>();
GameObject.Find("FaceControl").AddComponent<DemoFaceControl>();
// Loads the clips "sound face01" to "sound face05" onto new AudioSources on the five matching
// objects under "sound".
for (int i = 1; i <= 5; i++)
	GameObject.Find("sound/sound face0" + i).AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("sound face0" + i);
GameObject musicScreen = GameObject.Find("Music screen");
musicScreen.AddComponent<DemoMusicControl>();
// The list is kept in a local so that the "pick" command reaches the same instance the music
// screen uses.
Endgame.ListView songList = new Endgame.ListView();
musicScreen.AddComponent<DemoMusicListView>().ListView = songList;
musicScreen.AddComponent<MusicEffectBarAction>();
musicScreen.AddComponent<DemoPlayMp3WithBeatDetection>();
GameObject.Find("Music screen/music load").AddComponent<DemoTestLoadingRotate>();
GameObject.Find("Mainmenu screen/info icon").AddComponent<DemoInfoIconInit>();

string line;
while ((line = Console.ReadLine()) != null) {
	// Everything from the first '#' on is a comment and is dropped.
	if (line.IndexOf('#') >= 0) line = line.Substring(0, line.IndexOf('#'));
	// Only the first word is split off: "down Control 01 screen/bg2 256 324" gives the command
	// "down" and the rest "Control 01 screen/bg2 256 324", and a blank line gives the command "".
	string[] w = line.Trim().Split(' ', 2);
	string rest = w.Length > 1 ? w[1].Trim() : string.Empty;
	try {
		switch (w[0]) {
		case "":
			break;
		case "wait":
			// Seconds become frames, rounded: "wait 0.5" runs 15 frames at 30 a second, and zero
			// or a negative time runs none.
			for (int f = (int)Math.Round(Number(rest) * Engine.FramesPerSecond); f > 0; f--) Engine.Frame();
			break;
		case "tap":
			// A tap is a finger put down at the screen centre for one frame and lifted in the
			// next, so scripts see one Began phase and one Ended phase.
			int tapped = Engine.Down(GameObject.Find(rest), 512, 384);
			Engine.Frame();
			Engine.Up(tapped);
			Engine.Frame();
			break;
		case "down":
			string[] p = rest.Split(' ');
			// Paths may contain spaces, so the last two words count as a point only when there are
			// at least three words and both of them parse; "Control 01 screen/bg2 256 324" goes
			// down at (256, 324), and "Control 01 screen" goes down at (512, 384).
			bool at = p.Length > 2 && float.TryParse(p[p.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out _)
				&& float.TryParse(p[p.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
			string path = at ? string.Join(" ", p, 0, p.Length - 2) : rest;
			// Prints the finger's id, which later move, up and cancel lines must name; the first
			// finger put down gets 0.
			Console.WriteLine("finger " + Engine.Down(GameObject.Find(path), at ? Number(p[p.Length - 2]) : 512, at ? Number(p[p.Length - 1]) : 384));
			Engine.Frame();
			break;
		case "move":
			string[] m = rest.Split(' ');
			Engine.Move((int)Number(m[0]), Number(m[1]), Number(m[2]));
			Engine.Frame();
			break;
		case "up":
			Engine.Up((int)Number(rest));
			Engine.Frame();
			break;
		case "cancel":
			Engine.Cancel((int)Number(rest));
			Engine.Frame();
			break;
		case "pick":
			songList.Pick((int)Number(rest));
			Engine.Frame();
			break;
		case "tilt":
			string[] g = rest.Split(' ');
			// Only sets the values the phone returns for the accelerometer; no frame runs until a
			// later command runs one.
			Phone.GX = Number(g[0]);
			Phone.GY = Number(g[1]);
			break;
		case "bt":
			// Any word other than "on" marks the link as down.
			Phone.BtConnected = rest == "on";
			break;
		case "screen":
			// the menu's own screen change (its flow 99), which keeps the icon it stands on
			DemoMainmenuMain menu = UnityEngine.Object.FindObjectOfType<DemoMainmenuMain>();
			if (menu == null) throw new ArgumentException("the main menu is not running");
			// Writes the menu's private fields by reflection, the target screen before the flow
			// value; no frame runs here, so any effect waits for the next command that runs
			// frames.
			typeof(DemoMainmenuMain).GetField("NextScreenId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu, (int)Number(rest));
			typeof(DemoMainmenuMain).GetField("flow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu, 99);
			break;
		case "show":
			Show(GameObject.Find(rest), rest);
			break;
		default:
			Console.WriteLine("? unknown command: " + w[0]);
			break;
		}
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
		Console.WriteLine("? " + line.Trim() + ": " + e.Message);
	}
}

// Parses with the invariant culture, so "0.5" reads the same under every locale.
static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

// Prints one line for the object: its local position, angles and scale, its texture name, its
// material alpha and its script type names, then each sound's clip and play state and each line
// renderer's points.
static void Show(GameObject g, string path)
{
	Transform t = g.transform;
	Material look = g.renderer.material;
	List<string> scripts = new List<string>();
	string sound = string.Empty;
	foreach (Component c in Engine.ComponentsOf(g)) {
		if (c is MonoBehaviour) scripts.Add(c.GetType().Name);
		AudioSource a = c as AudioSource;
		if (a != null) sound += " sound " + (a.clip == null ? "none" : a.clip.name) + (a.isPlaying ? " playing" : " stopped");
		LineRenderer line = c as LineRenderer;
		if (line != null) sound += " line " + string.Join(" ", Engine.PointsOf(line));
	}
	Console.WriteLine(path + ": position " + t.localPosition + " angles " + t.localEulerAngles + " scale " + t.localScale
		+ " sprite " + (look.mainTexture == null ? "none" : look.mainTexture.name)
		+ " alpha " + look.color.a.ToString("0.##", CultureInfo.InvariantCulture)
		+ " scripts " + (scripts.Count == 0 ? "none" : string.Join(", ", scripts)) + sound);
}
