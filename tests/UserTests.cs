// One test for each thing the app does, run through the README's start program on typed input.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test writes a script of newline-separated steps (down, move, up, cancel, tap, wait, show,
/// tilt, pick, screen), runs it with App.Run, and checks the returned text, mostly through
/// App.Shown for object state and App.Robot for the robot's codes; the indexes passed to App.Shown
/// follow the order of that object's show lines in the script.
/// </summary>
public class UserTests
{
	/// <summary>
	/// The icon number is appended to this prefix, so Icon + 1 gives "Mainmenu
	/// screen/frame/Mainmenu icon 01".
	/// </summary>
	public const string Icon = "Mainmenu screen/frame/Mainmenu icon 0";

	// the wheel turns one icon: to the next (a swipe to the left) or the previous
	public static string Swipe(int icon, bool toNext)
	{
		// Finger 0 presses the icon at (512, 384), slides to x 300 (212 left) for the next icon or
		// to x 700 (188 right) for the previous one, and lifts; the two-second wait lets the turn
		// finish before the next step. Swipe(1, true) yields "down …icon 01 512 384", "move 0 300
		// 384", "up 0", "wait 2".
		return "down " + Icon + icon + " 512 384\nmove 0 " + (toNext ? 300 : 700) + " 384\nup 0\nwait 2\n";
	}

	[Fact]
	public void StartLinksTheRobotAndFollowsTheLink()
	{
		// The five shows fall at 11 s, 14 s, just after bt off, 11 s after bt on and 2 s later,
		// which are indexes 0 to 4 below.
		string o = App.Run("wait 11\nshow BT status\nwait 3\nshow BT status\nbt off\nwait 1\nshow BT status\nwait 5\nbt on\nwait 11\nshow BT status\nwait 2\nshow BT status\n");
		// The trailing space in "alpha 1 " keeps it from matching a longer number that begins with
		// 1.
		Assert.Contains("alpha 0.3", App.Shown(o, "BT status", 0));
		Assert.Contains("alpha 1 ", App.Shown(o, "BT status", 1));
		// Assert.Equal compares the whole array, so over the entire run exactly these two codes
		// may be sent, even with the link dropped and restored.
		Assert.Equal(new[] { "0x5500", "0x5500" }, App.Robot(o));
		Assert.Contains("alpha 0.3", App.Shown(o, "BT status", 2));
		Assert.Contains("alpha 0.3", App.Shown(o, "BT status", 3));
		Assert.Contains("alpha 1 ", App.Shown(o, "BT status", 4));
	}

	[Fact]
	public void MenuTurnsAndOpensOnlyTheSelectedIcon()
	{
		// With no swipe, a tap on icon 1 opens its screen (see the direction test). Here one turn
		// to the next comes first, so tapping icon 1 must leave the menu, and tapping icon 2 must
		// open the map screen.
		string o = App.Run(App.Linked + Swipe(1, true) + "tap " + Icon + "1\nwait 3\nshow Main Camera\ntap " + Icon + "2\nwait 3\nshow Main Camera\n");
		Assert.Equal(new[] { "0x5500", "0x5500", "0x6600", "0x6600" }, App.Robot(o).Take(4));
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera", 0));
		// Show 1 is taken after the icon 2 tap, so the camera is expected at the origin with the
		// map screen's script.
		Assert.Contains("position (0.0, 0.0, 0.0)", App.Shown(o, "Main Camera", 1));
		Assert.Contains("DemoMapScreen", App.Shown(o, "Main Camera", 1));
	}

	[Fact]
	public void AutoRunColoursTheCircleAndStops()
	{
		// Six taps, each followed by a show of the circle, give the six circle states checked
		// below (indexes 0 to 5).
		string taps = string.Concat(Enumerable.Repeat("tap " + Icon + "3\nshow Mainmenu screen/frame/mainmenu circle\n", 6));
		// Two turns to the next select icon 3 before it is tapped.
		string o = App.Run(App.Linked + Swipe(1, true) + Swipe(2, true) + taps + "wait 1\n");
		string[] colours = { "circle_red", "circle_yellow", "circle_green", "circle_blue", "circle_dblue" };
		// The first five taps must cycle the circle through these sprites in this order.
		for (int i = 0; i < 5; i++) Assert.Contains("sprite " + colours[i], App.Shown(o, "Mainmenu screen/frame/mainmenu circle", i));
		// By the sixth tap the circle has been moved to x 5000.
		Assert.Contains("position (5000.0, 0.0, 0.0)", App.Shown(o, "Mainmenu screen/frame/mainmenu circle", 5));
		// Only codes starting "0x228" are kept, and they must be exactly two of one value followed
		// by two of the other.
		Assert.Equal(new[] { "0x2285", "0x2285", "0x228A", "0x228A" }, App.Robot(o).Where(c => c.StartsWith("0x228")));
	}

	[Fact]
	public void DemoShowOpensAfterFiveTapsAndPlays()
	{
		// The hidden demo screen needs five taps on its touch area.
		string taps = string.Concat(Enumerable.Repeat("tap Mainmenu Touch demo show\n", 5));
		// One song, a.mp3, is offered. Play is tapped, left for 11 s, tapped again, left for 4 s,
		// and then the screen is closed by its back button.
		string o = App.Run(App.Linked + taps + "wait 3\nshow Main Camera\ntap DemoShow screen/DemoShow Play\nwait 11\ntap DemoShow screen/DemoShow Play\nwait 4\ntap DemoShow screen/DemoShow BackMenu\nwait 3\nshow Main Camera\n", new[] { "a.mp3" });
		Assert.Contains("DemoShowMain", App.Shown(o, "Main Camera", 0));
		Assert.Contains("music play 0 a.mp3", o);
		string[] robot = App.Robot(o);
		Assert.Equal(2, robot.Count(c => c == "0x3E80"));
		Assert.Equal(2, robot.Count(c => c == "0x3D80"));
		// At least one code ending in 180, 380 or 480 must appear while the show plays.
		Assert.Contains(robot, c => c.EndsWith("180") || c.EndsWith("380") || c.EndsWith("480"));
		Assert.Contains("music pause", o);
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera", 1));
	}

	[Fact]
	public void DirectionDrivesWithTheJoystickAndTheSpeedBar()
	{
		// The drag on bg2 moves finger 0 from y 324 to y 524 (200 px) and holds it for a second.
		// The range button is then dragged 100 px to the right, and the direction type is tapped
		// before the test goes back to the menu.
		string o = App.Run(App.Linked + "tap " + Icon + "1\nwait 3\nshow Control 01 screen/Control 01 play btn 01\n"
			+ "down Control 01 screen/bg2 256 324\nmove 0 256 524\nwait 1\nup 0\nwait 0.2\n"
			+ "down Control 01 screen/Control 01 range btn 512 76\nmove 0 612 76\nup 0\nshow Control 01 screen/Control 01 range btn\n"
			+ "tap Control 01 screen/Control 01 direction type\nshow Control 01 screen/Control 01 direction type\n"
			+ "tap Control 01 screen/Control 01 BackMenu\nwait 3\nshow Main Camera\n");
		Assert.Contains("alpha 0.15", App.Shown(o, "Control 01 screen/Control 01 play btn 01"));
		string[] robot = App.Robot(o);
		// While the finger is held, the same code must repeat at least six times.
		Assert.True(robot.Count(c => c == "0x5550") >= 6);
		// The code sent right after the last held-drag code must be the stop code, which shows
		// that releasing the finger stops the robot.
		Assert.Equal("0x5500", robot[robot.ToList().LastIndexOf("0x5550") + 1]);
		// The range-button drag must send this code exactly twice.
		Assert.Equal(2, robot.Count(c => c == "0xFF03"));
		Assert.Contains("position (87.0, -308.0, 990.0)", App.Shown(o, "Control 01 screen/Control 01 range btn"));
		Assert.Contains("sprite gsensor", App.Shown(o, "Control 01 screen/Control 01 direction type"));
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera"));
		// straight back shows the back arrow; a touch the phone cancels stops the robot as a lift does
		o = App.Run(App.Linked + "tap " + Icon + "1\nwait 3\ndown Control 01 screen/bg2 256 324\nmove 0 256 164\nwait 1\nshow Control 01 screen/Control 01 Direction btn\n"
			+ "cancel 0\nwait 1\nshow Control 01 screen/Control 01 Direction btn\n");
		// This run drags 160 px downward (324 to 164), and the direction arrow must then point at
		// 180 degrees.
		Assert.Contains("angles (0.0, 0.0, 180.0)", App.Shown(o, "Control 01 screen/Control 01 Direction btn", 0));
		// Only codes starting "0x55" are passed through App.Changes, and its first entry is
		// skipped. The rest must be exactly the back code followed by the stop code after the
		// cancel.
		Assert.Equal(new[] { "0x55C0", "0x5500" }, App.Changes(App.Robot(o).Where(c => c.StartsWith("0x55")).ToArray()).Skip(1));
		// After the cancel, the arrow sits at x 10000.
		Assert.Contains("position (10000.0", App.Shown(o, "Control 01 screen/Control 01 Direction btn", 1));
	}

	[Fact]
	public void GSensorDrivesByTilt()
	{
		// Screen 0 is opened directly. A tilt of (3, 0) lights the "forrward" arrow, a tilt of (0,
		// -3) lights the left arrow, and a level tilt turns the arrow off again; each step waits
		// 1.5 s.
		string o = App.Run(App.Linked + "screen 0\nwait 3\ntilt 3 0\nwait 1.5\nshow Control 02 screen/Control 02 direction forrward\n"
			+ "tilt 0 -3\nwait 1.5\nshow Control 02 screen/Control 02 direction left\ntilt 0 0\nwait 1.5\nshow Control 02 screen/Control 02 direction left\n");
		// Stop codes are dropped so that only movement codes are compared.
		string[] robot = App.Robot(o).Where(c => c != "0x5500").ToArray();
		// The first tilt must send one code four times, and the second tilt another code twice.
		Assert.Equal(new[] { "0x0980", "0x0980", "0x0980", "0x0980", "0x4180", "0x4180" }, robot.Take(6));
		Assert.Contains("alpha 1 ", App.Shown(o, "Control 02 screen/Control 02 direction forrward"));
		Assert.Contains(robot, c => c.EndsWith("380"));
		Assert.Contains("alpha 1 ", App.Shown(o, "Control 02 screen/Control 02 direction left", 0));
		Assert.Contains("alpha 0 ", App.Shown(o, "Control 02 screen/Control 02 direction left", 1));
		// After the phone is held level, the last code must end in 980.
		Assert.EndsWith("980", robot.Last());
	}

	[Fact]
	public void PullBarsDriveWithTwoFingers()
	{
		// Two fingers press the left bar (finger 0) and the right bar (finger 1). First both are
		// pulled to y 400 and then only the right bar is pushed to y 200. In a second touch, both
		// are pushed to y 200 and, after only 0.2 s, pulled back to y 400 and held for a second.
		// Finally icon 03 is tapped.
		string o = App.Run(App.Linked + "screen 3\nwait 3\n"
			+ "down Control 04 screen/Control 04 left bar 152 289\ndown Control 04 screen/Control 04 right bar 872 289\n"
			+ "move 0 152 400\nmove 1 872 400\nwait 0.5\nshow Control 04 screen/Control 04 left bar\n"
			+ "move 1 872 200\nwait 0.5\nup 0\nup 1\nwait 0.5\n"
			+ "down Control 04 screen/Control 04 left bar 152 289\ndown Control 04 screen/Control 04 right bar 872 289\n"
			+ "move 0 152 200\nmove 1 872 200\nwait 0.2\nmove 0 152 400\nmove 1 872 400\nwait 1\nup 0\nup 1\nwait 0.5\n"
			+ "tap Control 04 screen/Control 04 icon 03\nwait 3\nshow Main Camera\n");
		// The left bar must have followed the finger to this position while both were held at y
		// 400.
		Assert.Contains("position (-360.0, 65.0, 989.0)", App.Shown(o, "Control 04 screen/Control 04 left bar"));
		// Substring(3) drops "0x" and the first hex digit, so "0x4180" becomes "180". Stop codes
		// and 0xFF00 are removed first.
		string[] moves = App.Robot(o).Where(c => c != "0x5500" && c != "0xFF00").Select(c => c.Substring(3)).ToArray();
		// both back, then forward before the back delay ends: the delayed back is not sent
		Assert.Equal(new[] { "980", "180", "980", "480", "980", "180", "980" }, App.Changes(moves));
		// Icon 03 on this screen leads to the touch direction mode.
		Assert.Contains("DemoDirectionModeTouch", App.Shown(o, "Main Camera"));
	}

	// the menu's record icon, then the screen itself
	public static readonly string ToRecord = App.Linked + Swipe(1, false) + Swipe(6, false) + "tap " + Icon + "5\nwait 3\n";
	/// <summary>
	/// The slot number is appended, so Slot + "2" gives "Record screen/Record btn 02".
	/// </summary>
	public const string Slot = "Record screen/Record btn 0";

	[Fact]
	public void RecordMakesAVoiceThatPlaysAndIsDeleted()
	{
		// The run's files go in a fresh folder, so the recording can be read back from it
		// afterwards.
		string folder = App.NewFolder();
		// Slot 2 is chosen, recording runs for about 2 s, the slot is shown at 3.5 s and again at
		// 4.1 s, then tapped to play, and later selected and deleted. This gives five slot shows
		// (indexes 0 to 4) and two bg2 shows.
		string o = App.Run(ToRecord + "tap " + Slot + "2\nshow Record screen/Record btn record\ntap Record screen/Record btn record\nwait 2\n"
			+ "tap Record screen/Record btn record\nwait 3.5\nshow " + Slot + "2\nwait 0.6\nshow " + Slot + "2\n"
			+ "tap " + Slot + "2\nshow " + Slot + "2\nwait 0.1\nshow Record screen/bg2\nshow Main Camera\nwait 2\nshow Record screen/bg2\nshow " + Slot + "2\n"
			+ "tap " + Slot + "2\ntap Record screen/Record btn del\nshow " + Slot + "2\n", null, folder);
		// Once a slot is tapped, the record button must not have been moved off to x 10000.
		Assert.DoesNotContain("10000", App.Shown(o, "Record screen/Record btn record"));
		string[] robot = App.Robot(o);
		Assert.Equal(new[] { "0x4485", "0x4485" }, robot.Where(c => c.StartsWith("0x448")).Take(2));
		Assert.Equal(2, robot.Count(c => c == "0x448A"));
		// The saved file for slot 2 must be between 60000 and 70000 bytes after the roughly
		// two-second recording.
		Assert.InRange(new FileInfo(Path.Combine(folder, "data", "RecordFace02.wav")).Length, 60000, 70000);
		Assert.Contains("sprite recoder_btn_addvoice", App.Shown(o, Slot + "2", 0));
		Assert.Contains("sprite recoder_btn_voice02", App.Shown(o, Slot + "2", 1));
		Assert.Contains("sprite recoder_btn_play02", App.Shown(o, Slot + "2", 2));
		Assert.Contains("position (0.0, -80.0, 997.0)", App.Shown(o, "Record screen/bg2", 0));
		Assert.Contains("PlayWavFromDevice sound RecordFace02 playing", App.Shown(o, "Main Camera"));
		Assert.Contains("position (10000.0", App.Shown(o, "Record screen/bg2", 1));
		Assert.Contains("sprite recoder_btn_voice02", App.Shown(o, Slot + "2", 3));
		Assert.Contains("sprite recoder_btn_addvoice", App.Shown(o, Slot + "2", 4));
		// a phone with no microphone: the recording ends at once and the screen and the robot's commands go on
		o = App.Run(ToRecord + "tap " + Slot + "2\ntap Record screen/Record btn record\nwait 1\ntap Record screen/Record screen BackMenu\nwait 3\nshow Main Camera\n",
			null, null, app => app.GetType("UnityEngine.Microphone").GetField("devices").SetValue(null, new string[0]));
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera"));
		robot = App.Robot(o);
		// Robot codes must still follow the last recording start code, so the back button keeps
		// working.
		Assert.NotEmpty(robot.Skip(robot.ToList().LastIndexOf("0x4485") + 1));
	}
}

public class MoreUserTests
{
	/// <summary>
	/// The same icon prefix as in UserTests.
	/// </summary>
	const string Icon = UserTests.Icon;

	[Fact]
	public void FacesSendTheirCommandAndPlayTheirSoundOrTheSlotsVoice()
	{
		// A one-second voice is recorded into slot 3, and the test then goes back and opens screen
		// 0. Face 01 is tapped, followed by face 03, whose slot holds that voice.
		string o = App.Run(UserTests.ToRecord + "tap " + UserTests.Slot + "3\ntap Record screen/Record btn record\nwait 1\ntap Record screen/Record btn record\nwait 4.2\n"
			+ "tap Record screen/Record screen BackMenu\nwait 3\nscreen 0\nwait 3\n"
			+ "tap FaceControl/face icon face01\nshow sound/sound face01\nshow FaceControl/face icon face01\n"
			+ "tap FaceControl/face icon face03\nwait 0.1\nshow Main Camera\nshow FaceControl/face icon face01\nshow FaceControl/face icon face center\nwait 1\n");
		Assert.Contains("sound sound face01 playing", App.Shown(o, "sound/sound face01"));
		Assert.Contains("alpha 1 ", App.Shown(o, "FaceControl/face icon face01", 0));
		Assert.Contains("PlayWavFromDevice sound RecordFace03 playing", App.Shown(o, "Main Camera"));
		// Tapping face 03 must dim face 01 back to 0.3.
		Assert.Contains("alpha 0.3", App.Shown(o, "FaceControl/face icon face01", 1));
		Assert.Contains("sprite face03", App.Shown(o, "FaceControl/face icon face center"));
		string[] robot = App.Robot(o);
		// Each face tap must send its own code twice.
		Assert.Equal(2, robot.Count(c => c == "0x3A80"));
		Assert.Equal(2, robot.Count(c => c == "0x3D80"));
	}

	[Fact]
	public void SleepSwitchSendsSleepThenWake()
	{
		// The switch touch area is tapped twice, with the switch button shown after each tap.
		string o = App.Run(App.Linked + "tap Sleep switch touch\nwait 0.5\nshow Sleep group/Sleep switch button\ntap Sleep switch touch\nwait 0.5\nshow Sleep group/Sleep switch button\n");
		// Codes ending B80 or A80 are cut to their last three characters; the first tap must send
		// four of one and the second tap two of the other.
		Assert.Equal(new[] { "B80", "B80", "B80", "B80", "A80", "A80" }, App.Robot(o).Where(c => c.EndsWith("B80") || c.EndsWith("A80")).Select(c => c.Substring(3)));
		// The first tap must move the switch button to x -392, and the second tap must move it to
		// x -437.
		Assert.Contains("position (-392.0, 354.0, 991.0)", App.Shown(o, "Sleep group/Sleep switch button", 0));
		Assert.Contains("position (-437.0, 354.0, 991.0)", App.Shown(o, "Sleep group/Sleep switch button", 1));
	}

	/// <summary>
	/// Three turns to the previous select icons 6, 5 and then 4, and icon 4 is tapped to open the
	/// music screen.
	/// </summary>
	public static readonly string ToMusic = App.Linked + UserTests.Swipe(1, false) + UserTests.Swipe(6, false) + UserTests.Swipe(5, false) + "tap " + Icon + "4\nwait 1\n";

	[Fact]
	public void MusicPlaysPausesTurnsPicksAndSetsTheVolume()
	{
		// One show of each of the three volume bars.
		const string Bars = "show Music screen/music valume effect 01\nshow Music screen/music valume effect 02\nshow Music screen/music valume effect 03\n";
		// Five rounds of waiting 0.1 s and showing the bars give 15 bar lines.
		string bars = string.Concat(Enumerable.Repeat("wait 0.1\n" + Bars, 5));
		// Steps in order: play (15 bar lines), next, previous, pick song 2 from the list, pause (3
		// bar lines, indexes 15 to 17), drag the volume ball 175 px right, and resume (15 more bar
		// lines).
		string o = App.Run(ToMusic + "tap Music screen/music icon 02\n" + bars + "tap Music screen/music icon 03\ntap Music screen/music icon 01\n"
			+ "tap Music screen/music touch song list\npick 2\nwait 1\ntap Music screen/music icon 02\nwait 1\n" + Bars
			+ "down Music screen/music valume ball 512 200\nmove 0 687 200\nup 0\ntap Music screen/music icon 02\n" + bars,
			new[] { "a.mp3", "b.mp3", "c.mp3" });
		string[] music = o.Split('\n').Where(l => l.StartsWith("music ")).Select(l => l.TrimEnd()).ToArray();
		// The opening volume is 0.5, and the 175 px drag must raise it to 0.75.
		Assert.Equal(new[] { "music volume 0.5", "music play 0 a.mp3", "music play 1 b.mp3", "music play 0 a.mp3", "music play 2 c.mp3", "music pause", "music volume 0.75", "music resume" }, music);
		// the bars run while music plays, rest when it stops, and run again on the next play
		string[] shown = o.Split('\n').Where(l => l.StartsWith("Music screen/music valume effect")).Select(l => l.Substring(l.IndexOf("position"))).ToArray();
		// At least one bar away from x 80 means the bars move while music plays.
		Assert.Contains(shown.Take(15), l => !l.StartsWith("position (80.0,"));
		// All three bars shown during the pause must rest at x 80.
		Assert.All(shown.Skip(15).Take(3), l => Assert.StartsWith("position (80.0,", l));
		Assert.Contains(shown.Skip(18), l => !l.StartsWith("position (80.0,"));
		// Codes starting "0x33" are kept, except 0x3300.
		string[] robot = App.Robot(o).Where(c => c.StartsWith("0x33") && c != "0x3300").ToArray();
		Assert.Equal(new[] { "0x3385", "0x3385", "0x33A1", "0x33A1", "0x33A2", "0x33A2", "0x33A1", "0x33A1", "0x3385", "0x3385", "0x338A", "0x338A" }, robot.Take(12));
		// the first song picked from the list, paused, plays on
		o = App.Run(ToMusic + "tap Music screen/music touch song list\npick 1\nwait 1\ntap Music screen/music icon 02\ntap Music screen/music icon 02\n", new[] { "a.mp3", "b.mp3", "c.mp3" });
		Assert.Equal(new[] { "music volume 0.5", "music play 1 b.mp3", "music pause", "music resume" }, o.Split('\n').Where(l => l.StartsWith("music ")).Select(l => l.TrimEnd()));
	}

	[Fact]
	public void MusicWithNoSongsDoesNothing()
	{
		// With no songs offered, the play tap must change nothing.
		string o = App.Run(ToMusic + "tap Music screen/music icon 02\nwait 1\nshow Music screen/music icon 02\n");
		Assert.DoesNotContain("music play", o);
		Assert.DoesNotContain("0x3385", o);
		Assert.Contains("sprite music_btn_play", App.Shown(o, "Music screen/music icon 02"));
	}

	[Fact]
	public void DjPlaysThePickedSongAndWaitsWhenItsFileIsGone()
	{
		// One turn back and a tap on icon 6 open the DJ screen. Songs 1, 2 and 0 are picked in
		// turn; song 2 is c.mp3, whose file cannot be opened.
		string o = App.Run(App.Linked + UserTests.Swipe(1, false) + "tap " + Icon + "6\nwait 3\n"
			+ "tap Music screen/music touch song list\npick 1\nwait 1\nshow Dj Screen\n"
			+ "tap Music screen/music touch song list\npick 2\nwait 1\nshow Dj Screen\nshow Music screen/music list bg\n"
			+ "tap Music screen/music touch song list\npick 0\nwait 1\nshow Dj Screen\ntap Dj Screen/Dj Screen BackMenu\nwait 3\nshow Dj Screen\n",
			new[] { "a.mp3", "b.mp3" }, MissingSong(App.NewFolder()));
		Assert.Contains(" sound b playing", App.Shown(o, "Dj Screen", 0));
		// Picking the song whose file is gone must leave nothing playing.
		Assert.DoesNotContain("playing", App.Shown(o, "Dj Screen", 1));
		// The song list background must be at x 2000 after that pick.
		Assert.Contains("position (2000.0, 0.0, 290.0)", App.Shown(o, "Music screen/music list bg"));
		Assert.Contains(" sound a playing", App.Shown(o, "Dj Screen", 2));
		// After the back button, the DJ screen object must carry the main menu script and play
		// nothing.
		Assert.Contains("scripts DemoMainmenuMain", App.Shown(o, "Dj Screen", 3));
		Assert.DoesNotContain("playing", App.Shown(o, "Dj Screen", 3));
	}

	// c.mp3 is listed but its file is gone
	static string MissingSong(string folder)
	{
		// The symbolic link points at a file that is never created, so c.mp3 appears in the music
		// folder but reading it fails.
		File.CreateSymbolicLink(Path.Combine(folder, "music", "c.mp3"), Path.Combine(folder, "gone.mp3"));
		return folder;
	}
}

public class LastUserTests
{
	const string Icon = UserTests.Icon;
	/// <summary>
	/// One turn to the next and a tap on icon 2 open the map screen.
	/// </summary>
	public static readonly string ToRoute = App.Linked + UserTests.Swipe(1, true) + "tap " + Icon + "2\nwait 3\n";

	[Fact]
	public void RouteRobotFollowsTheDrawnPath()
	{
		// Finger 0 draws from (300, 200) down to (300, 300) and then right to (400, 300).
		string o = App.Run(ToRoute + "down Control 05 screen/Control 05 map 300 200\nmove 0 300 300\nmove 0 400 300\nup 0\nshow Control 05 screen/Control 05 line\nwait 1.1\n"
			+ "show Control 05 screen/Control 05 robot\nwait 8\nshow Control 05 screen/Control 05 robot\n"
			+ "tap Control 05 screen/Control 05 BackMenu\nwait 3\nshow Main Camera\n");
		// Each expected point equals the touch minus (512, 384) at depth 995, e.g. (300, 200)
		// becomes (-212, -184). The points repeat as listed.
		Assert.EndsWith("line (-212.0, -184.0, 995.0) (-212.0, -84.0, 995.0) (-212.0, -184.0, 995.0) (-212.0, -84.0, 995.0) (-112.0, -84.0, 995.0) (-212.0, -84.0, 995.0) (-112.0, -84.0, 995.0)",
			App.Shown(o, "Control 05 screen/Control 05 line").TrimEnd());
		// About a second after the finger lifts, the robot icon must stand on the path's first
		// point.
		Assert.Contains("position (-212.0, -184.0, 400.0) angles (0.0, 180.0, 180.0)", App.Shown(o, "Control 05 screen/Control 05 robot", 0));
		string[] robot = App.Robot(o).Where(c => c.StartsWith("0x66")).ToArray();
		// The first six route codes come in pairs of three different values.
		Assert.Equal(new[] { "0x6600", "0x6600", "0x6610", "0x6610", "0x661B", "0x661B" }, robot.Take(6));
		Assert.Equal("0x6600", robot.Last());
		// After eight more seconds, the robot icon has been moved to x 2000.
		Assert.Contains("position (2000.0, 0.0, 990.0)", App.Shown(o, "Control 05 screen/Control 05 robot", 1));
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera"));
	}

	[Fact]
	public void AutoRouteMovesTheRobotIconAtRandom()
	{
		// Screen 1 is opened directly. The robot icon is shown once at 2.5 s and then 16 times,
		// every 0.5 s.
		string o = App.Run(App.Linked + "screen 1\nwait 2.5\nshow Control 05 screen/Control 05 robot\n" + string.Concat(Enumerable.Repeat("wait 0.5\nshow Control 05 screen/Control 05 robot\n", 16))
			+ "tap Control 05 screen/Control 05 BackMenu\nwait 3\nshow Main Camera\n");
		Assert.Contains("position (0.0, 0.0, 0.0) angles (0.0, 0.0, 0.0)", App.Shown(o, "Control 05 screen/Control 05 robot", 0));
		// At least one of the later 16 shows must list the iTween script on the icon.
		Assert.Contains(Enumerable.Range(1, 16), i => App.Shown(o, "Control 05 screen/Control 05 robot", i).EndsWith("scripts iTween"));
		// After Substring(3), the 500 and AAA codes are removed.
		string[] moves = App.Robot(o).Select(c => c.Substring(3)).Where(c => c != "500" && c != "AAA").ToArray();
		Assert.Contains(moves, c => c == "180" || c == "380" || c == "480");
		// The last four movement codes must all be 980.
		Assert.Equal(new[] { "980", "980", "980", "980" }, moves.Skip(moves.Length - 4));
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera"));
	}

	[Fact]
	public void KeepAliveOpensEveryFiveSecondsOnceLinked()
	{
		// Without a link, 12.5 s must pass with no open.
		string o = App.Run("wait 12.5\n");
		Assert.DoesNotContain("robot open", o);
		o = App.Run("wait 35\n");
		// A 35 s run must open exactly four times.
		Assert.Equal(4, App.Count(o, "robot open"));
	}

	[Fact]
	public void ScreenHelpersPlaceFadeAndSpin()
	{
		// Shows are taken at 2 s and 3 s of the main camera, and at 3 s and 4 s of the music
		// loading icon, which reads 300 and then 40 degrees.
		string o = App.Run("wait 2\nshow Main Camera\nwait 1\nshow Main Camera\nshow Music screen/music load\nwait 1\nshow Music screen/music load\n"
			+ "show Control 01 screen/Control 01 BackMenu\nshow Mainmenu screen/info icon\n");
		Assert.Contains("FadeIn", App.Shown(o, "Main Camera", 0));
		Assert.DoesNotContain("DemoMainmenuMain", App.Shown(o, "Main Camera", 0));
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera", 1));
		Assert.DoesNotContain("FadeIn", App.Shown(o, "Main Camera", 1));
		Assert.Contains("angles (0.0, 0.0, 300.0)", App.Shown(o, "Music screen/music load", 0));
		Assert.Contains("angles (0.0, 0.0, 40.0)", App.Shown(o, "Music screen/music load", 1));
		Assert.Contains("position (-422.0, 325.0, 900.0)", App.Shown(o, "Control 01 screen/Control 01 BackMenu"));
		Assert.Contains("position (-432.0, 0.0, 0.0)", App.Shown(o, "Mainmenu screen/info icon"));
	}

	[Fact]
	public void FadeOutFadesThenAsksForItsLevel()
	{
		// This test drives the engine directly instead of using App.Run: a FadeOut with screen 3
		// is added to a scene object.
		GameObject.Find("FadeOut test").AddComponent<FadeOut>().setScreenNum(3);
		// 2.5 seconds' worth of frames must pass without any level loading.
		for (int i = 0; i < 2.5f * Engine.FramesPerSecond; i++) Engine.Frame();
		Assert.Equal(-1, Application.loadedLevel);
		// Within the next half second, level 3 must be loaded.
		for (int i = 0; i < 0.5f * Engine.FramesPerSecond; i++) Engine.Frame();
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void RobibotBuildBrandsTheTitles()
	{
		// The callback sets the static DemoVar.APP_Type to 1 before the run.
		string o = App.Run("wait 0.1\nshow Dj Screen/title\nshow Record screen/title\n", null, null, app => app.GetType("DemoVar").GetField("APP_Type").SetValue(null, 1));
		Assert.Contains("scale (60.0, 60.0, 60.0) sprite Robibot title", App.Shown(o, "Dj Screen/title"));
		Assert.Contains("sprite Robibot title", App.Shown(o, "Record screen/title"));
	}

	[Fact]
	public void BeatDetectionModePlaysTheSongInTheApp()
	{
		// BEAT_DETECTION_MODE is set before the run. Play is tapped, then next, then play again;
		// the Music screen is shown after each tap.
		string o = App.Run(MoreUserTests.ToMusic + "tap Music screen/music icon 02\nwait 0.5\nshow Music screen\ntap Music screen/music icon 03\nwait 0.5\nshow Music screen\n"
			+ "tap Music screen/music icon 02\nshow Music screen\n",
			new[] { "a.mp3", "b.mp3" }, null, app => app.GetType("DemoMusicControl").GetField("BEAT_DETECTION_MODE").SetValue(null, true));
		// In this mode, no "music play" line may appear; the songs play as sounds on the Music
		// screen.
		Assert.DoesNotContain("music play", o);
		Assert.Contains("sound a playing", App.Shown(o, "Music screen", 0));
		Assert.Contains("sound b playing", App.Shown(o, "Music screen", 1));
		// The last play tap must stop song b.
		Assert.Contains("sound b stopped", App.Shown(o, "Music screen", 2));
		Assert.Equal(new[] { "0x33A1", "0x33A1", "0x3385", "0x3385" }, App.Robot(o).Where(c => c.StartsWith("0x33") && c != "0x3300").Take(4));
	}
}
