// One test a job of the app (README's start program, on typed input), in the order of RUN.md.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	public const string Icon = "Mainmenu screen/frame/Mainmenu icon 0";

	// the wheel turns one icon: to the next (a swipe to the left) or the previous
	public static string Swipe(int icon, bool toNext)
	{
		return "down " + Icon + icon + " 512 384\nmove 0 " + (toNext ? 300 : 700) + " 384\nup 0\nwait 2\n";
	}

	[Fact]
	public void StartLinksTheRobotAndFollowsTheLink()
	{
		string o = App.Run("wait 11\nshow BT status\nwait 3\nshow BT status\nbt off\nwait 1\nshow BT status\nwait 5\nbt on\nwait 11\nshow BT status\nwait 2\nshow BT status\n");
		Assert.Contains("alpha 0.3", App.Shown(o, "BT status", 0));
		Assert.Contains("alpha 1 ", App.Shown(o, "BT status", 1));
		Assert.Equal(new[] { "0x5500", "0x5500" }, App.Robot(o));
		Assert.Contains("alpha 0.3", App.Shown(o, "BT status", 2));
		Assert.Contains("alpha 0.3", App.Shown(o, "BT status", 3));
		Assert.Contains("alpha 1 ", App.Shown(o, "BT status", 4));
	}

	[Fact]
	public void MenuTurnsAndOpensOnlyTheSelectedIcon()
	{
		string o = App.Run(App.Linked + Swipe(1, true) + "tap " + Icon + "1\nwait 3\nshow Main Camera\ntap " + Icon + "2\nwait 3\nshow Main Camera\n");
		Assert.Equal(new[] { "0x5500", "0x5500", "0x6600", "0x6600" }, App.Robot(o).Take(4));
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera", 0));
		Assert.Contains("position (0.0, 0.0, 0.0)", App.Shown(o, "Main Camera", 1));
		Assert.Contains("DemoMapScreen", App.Shown(o, "Main Camera", 1));
	}

	[Fact]
	public void AutoRunColoursTheCircleAndStops()
	{
		string taps = string.Concat(Enumerable.Repeat("tap " + Icon + "3\nshow Mainmenu screen/frame/mainmenu circle\n", 6));
		string o = App.Run(App.Linked + Swipe(1, true) + Swipe(2, true) + taps + "wait 1\n");
		string[] colours = { "circle_red", "circle_yellow", "circle_green", "circle_blue", "circle_dblue" };
		for (int i = 0; i < 5; i++) Assert.Contains("sprite " + colours[i], App.Shown(o, "Mainmenu screen/frame/mainmenu circle", i));
		Assert.Contains("position (5000.0, 0.0, 0.0)", App.Shown(o, "Mainmenu screen/frame/mainmenu circle", 5));
		Assert.Equal(new[] { "0x2285", "0x2285", "0x228A", "0x228A" }, App.Robot(o).Where(c => c.StartsWith("0x228")));
	}

	[Fact]
	public void DemoShowOpensAfterFiveTapsAndPlays()
	{
		string taps = string.Concat(Enumerable.Repeat("tap Mainmenu Touch demo show\n", 5));
		string o = App.Run(App.Linked + taps + "wait 3\nshow Main Camera\ntap DemoShow screen/DemoShow Play\nwait 11\ntap DemoShow screen/DemoShow Play\nwait 4\ntap DemoShow screen/DemoShow BackMenu\nwait 3\nshow Main Camera\n", new[] { "a.mp3" });
		Assert.Contains("DemoShowMain", App.Shown(o, "Main Camera", 0));
		Assert.Contains("music play 0 a.mp3", o);
		string[] robot = App.Robot(o);
		Assert.Equal(2, robot.Count(c => c == "0x3E80"));
		Assert.Equal(2, robot.Count(c => c == "0x3D80"));
		Assert.Contains(robot, c => c.EndsWith("180") || c.EndsWith("380") || c.EndsWith("480"));
		Assert.Contains("music pause", o);
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera", 1));
	}

	[Fact]
	public void DirectionDrivesWithTheJoystickAndTheSpeedBar()
	{
		string o = App.Run(App.Linked + "tap " + Icon + "1\nwait 3\nshow Control 01 screen/Control 01 play btn 01\n"
			+ "down Control 01 screen/bg2 256 324\nmove 0 256 524\nwait 1\nup 0\nwait 0.2\n"
			+ "down Control 01 screen/Control 01 range btn 512 76\nmove 0 612 76\nup 0\nshow Control 01 screen/Control 01 range btn\n"
			+ "tap Control 01 screen/Control 01 direction type\nshow Control 01 screen/Control 01 direction type\n"
			+ "tap Control 01 screen/Control 01 BackMenu\nwait 3\nshow Main Camera\n");
		Assert.Contains("alpha 0.15", App.Shown(o, "Control 01 screen/Control 01 play btn 01"));
		string[] robot = App.Robot(o);
		Assert.True(robot.Count(c => c == "0x5550") >= 6);
		Assert.Equal("0x5500", robot[robot.ToList().LastIndexOf("0x5550") + 1]);
		Assert.Equal(2, robot.Count(c => c == "0xFF03"));
		Assert.Contains("position (87.0, -308.0, 990.0)", App.Shown(o, "Control 01 screen/Control 01 range btn"));
		Assert.Contains("sprite gsensor", App.Shown(o, "Control 01 screen/Control 01 direction type"));
		Assert.Contains("DemoMainmenuMain", App.Shown(o, "Main Camera"));
	}

	[Fact]
	public void GSensorDrivesByTilt()
	{
		string o = App.Run(App.Linked + "screen 0\nwait 3\ntilt 3 0\nwait 1.5\nshow Control 02 screen/Control 02 direction forrward\n"
			+ "tilt 0 -3\nwait 1.5\nshow Control 02 screen/Control 02 direction left\ntilt 0 0\nwait 1.5\nshow Control 02 screen/Control 02 direction left\n");
		string[] robot = App.Robot(o).Where(c => c != "0x5500").ToArray();
		Assert.Equal(new[] { "0x0980", "0x0980", "0x0980", "0x0980", "0x4180", "0x4180" }, robot.Take(6));
		Assert.Contains("alpha 1 ", App.Shown(o, "Control 02 screen/Control 02 direction forrward"));
		Assert.Contains(robot, c => c.EndsWith("380"));
		Assert.Contains("alpha 1 ", App.Shown(o, "Control 02 screen/Control 02 direction left", 0));
		Assert.Contains("alpha 0 ", App.Shown(o, "Control 02 screen/Control 02 direction left", 1));
		Assert.EndsWith("980", robot.Last());
	}

	[Fact]
	public void PullBarsDriveWithTwoFingers()
	{
		string o = App.Run(App.Linked + "screen 3\nwait 3\n"
			+ "down Control 04 screen/Control 04 left bar 152 289\ndown Control 04 screen/Control 04 right bar 872 289\n"
			+ "move 0 152 400\nmove 1 872 400\nwait 0.5\nshow Control 04 screen/Control 04 left bar\n"
			+ "move 1 872 200\nwait 0.5\nup 0\nup 1\nwait 0.5\ntap Control 04 screen/Control 04 icon 03\nwait 3\nshow Main Camera\n");
		Assert.Contains("position (-360.0, 65.0, 989.0)", App.Shown(o, "Control 04 screen/Control 04 left bar"));
		string[] moves = App.Robot(o).Where(c => c != "0x5500" && c != "0xFF00").Select(c => c.Substring(3)).ToArray();
		Assert.Equal(new[] { "980", "180", "980", "480", "980" }, moves.Where((c, i) => i == 0 || c != moves[i - 1]));
		Assert.Contains("DemoDirectionModeTouch", App.Shown(o, "Main Camera"));
	}

	// the menu's record icon, then the screen itself
	public const string ToRecord = App.Linked + "down " + Icon + "1 512 384\nmove 0 700 384\nup 0\nwait 2\ndown " + Icon + "6 512 384\nmove 0 700 384\nup 0\nwait 2\ntap " + Icon + "5\nwait 3\n";
	public const string Slot = "Record screen/Record btn 0";

	[Fact]
	public void RecordMakesAVoiceThatPlaysAndIsDeleted()
	{
		string folder = App.NewFolder();
		string o = App.Run(ToRecord + "tap " + Slot + "2\nshow Record screen/Record btn record\ntap Record screen/Record btn record\nwait 2\n"
			+ "tap Record screen/Record btn record\nwait 3.5\nshow " + Slot + "2\nwait 0.6\nshow " + Slot + "2\n"
			+ "tap " + Slot + "2\nshow " + Slot + "2\nwait 0.1\nshow Record screen/bg2\nshow Main Camera\nwait 2\nshow Record screen/bg2\nshow " + Slot + "2\n"
			+ "tap " + Slot + "2\ntap Record screen/Record btn del\nshow " + Slot + "2\n", null, folder);
		Assert.DoesNotContain("10000", App.Shown(o, "Record screen/Record btn record"));
		string[] robot = App.Robot(o);
		Assert.Equal(new[] { "0x4485", "0x4485" }, robot.Where(c => c.StartsWith("0x448")).Take(2));
		Assert.Equal(2, robot.Count(c => c == "0x448A"));
		Assert.InRange(new FileInfo(Path.Combine(folder, "data", "RecordFace02.wav")).Length, 60000, 70000);
		Assert.Contains("sprite recoder_btn_addvoice", App.Shown(o, Slot + "2", 0));
		Assert.Contains("sprite recoder_btn_voice02", App.Shown(o, Slot + "2", 1));
		Assert.Contains("sprite recoder_btn_play02", App.Shown(o, Slot + "2", 2));
		Assert.Contains("position (0.0, -80.0, 997.0)", App.Shown(o, "Record screen/bg2", 0));
		Assert.Contains("PlayWavFromDevice sound RecordFace02 playing", App.Shown(o, "Main Camera"));
		Assert.Contains("position (10000.0", App.Shown(o, "Record screen/bg2", 1));
		Assert.Contains("sprite recoder_btn_voice02", App.Shown(o, Slot + "2", 3));
		Assert.Contains("sprite recoder_btn_addvoice", App.Shown(o, Slot + "2", 4));
	}
}
