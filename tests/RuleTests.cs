// Tests of the rules the screens rest on, related cases grouped.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Works on demo_send_command's static queue directly, without running the app; by the test names,
/// flow 3 is a linked state and flow 1 an unlinked one.
/// </summary>
public class CommandWordTests
{
	/// <summary>
	/// Resets every static the assertions read, since these statics outlive each test; App's
	/// assembly attribute keeps tests from running in parallel.
	/// </summary>
	static void Queue(int flow)
	{
		demo_send_command.flow = flow;
		demo_send_command.OtherCommand = new int[demo_send_command.OtherCommandNum];
		demo_send_command.OtherCommand_cnt1 = 0;
		demo_send_command.OtherCommand_cnt2 = 0;
		demo_send_command.CheckSum = 0;
		DemoVar.APP_BAD_VERSION = 0;
	}

	/// <summary>
	/// Gives the words written since the reset, which holds true while the index has not wrapped.
	/// </summary>
	static int[] Queued() { return demo_send_command.OtherCommand.Take(demo_send_command.OtherCommand_cnt1).ToArray(); }

	[Fact]
	public void WordCarriesTheChecksumAndTheHighBitAndStopGoesTwiceAsOften()
	{
		// The expected words hold the command in the high byte and 0x80 plus the value in the low
		// byte, and bits 14 to 15 step 0, 1, 2, 3, 0 across the sends; send(2, 5) gives 1<<14 |
		// 2<<8 | 0x80 | 5 = 0x4285, and each word is queued twice, except command 9, which is
		// queued four times.
		Queue(3);
		demo_send_command.send(1, 0);
		demo_send_command.send(2, 5);
		demo_send_command.send(9, 0);
		demo_send_command.send(4, 0);
		demo_send_command.send(3, 0);
		Assert.Equal(new[] { 0x0180, 0x0180, 0x4285, 0x4285, 0x8980, 0x8980, 0x8980, 0x8980, 0xC480, 0xC480, 0x0380, 0x0380 }, Queued());
		demo_send_command.SendFaceCommand(2);
		// send2 queues the word exactly as given, twice.
		demo_send_command.send2(0x5500);
		Assert.Equal(new[] { 0x3C80, 0x3C80, 0x5500, 0x5500 }, Queued().Skip(12));
	}

	[Fact]
	public void QueueWrapsAt255()
	{
		Queue(3);
		// Starting at 254, the two copies land at indexes 254 and 0, so index 255 is never written
		// and the count ends at 1.
		demo_send_command.OtherCommand_cnt1 = 254;
		demo_send_command.send2(0x6600);
		Assert.Equal(1, demo_send_command.OtherCommand_cnt1);
		Assert.Equal(0x6600, demo_send_command.OtherCommand[254]);
		Assert.Equal(0x6600, demo_send_command.OtherCommand[0]);
	}

	[Fact]
	public void NothingIsQueuedUnlinkedForABadVersionOrForCommandZero()
	{
		// With flow 1, none of the four calls queues a word.
		Queue(1);
		demo_send_command.send(1, 0);
		demo_send_command.send2(0x5500);
		demo_send_command.SendFaceCommand(0);
		demo_send_command.send_a_command(1, 0);
		Assert.Empty(Queued());
		Queue(3);
		// A bad version blocks every sender, send3 included.
		DemoVar.APP_BAD_VERSION = 1;
		demo_send_command.send(1, 0);
		demo_send_command.send2(0x5500);
		demo_send_command.send3(0xAAAA);
		demo_send_command.SendFaceCommand(0);
		Assert.Empty(Queued());
		DemoVar.APP_BAD_VERSION = 0;
		// Command 0, word 0 and face 5 queue nothing, and CheckSum staying 0 shows that a rejected
		// call uses no checksum step.
		demo_send_command.send(0, 1);
		demo_send_command.send2(0);
		demo_send_command.SendFaceCommand(5);
		Assert.Empty(Queued());
		Assert.Equal(0, demo_send_command.CheckSum);
	}
}

/// <summary>
/// Runs the whole app through App.Run and reads the "robot 0x...." words that it prints.
/// </summary>
public class ScreenRuleTests
{
	/// <summary>
	/// The joystick drag is left open after "move 0 " so that each test appends its target point;
	/// the first finger put down is id 0.
	/// </summary>
	const string Joystick = "down Control 01 screen/bg2 256 324\nmove 0 ";
	/// <summary>
	/// Waits for the link and the menu, taps the first menu icon, and gives the screen 3 seconds to
	/// come up.
	/// </summary>
	const string ToDirection = App.Linked + "tap " + UserTests.Icon + "1\nwait 3\n";

	[Fact]
	public void JoystickCapsSpeedAtTheLimitAndBackwardTurnsAtTwo()
	{
		// From the pad's centre (256, 324), the drags go 400 straight up, to the lower right, and
		// to the upper left, and the straight drag is repeated after tapping the speed limit.
		string o = App.Run(ToDirection + Joystick + "256 724\nwait 0.5\nup 0\nwait 0.5\n" + Joystick + "456 24\nwait 3\nup 0\nwait 1\n"
			+ Joystick + "56 724\nwait 0.5\nup 0\nwait 0.5\ntap Control 01 screen/Control 01 speed limit touch\n" + Joystick + "256 724\nwait 0.5\nup 0\nwait 0.5\n");
		// straight forward at limit 5, backward right (after the slow backward that follows forward), forward left, straight at limit 6
		string[] drive = App.Robot(o).Where(c => c.StartsWith("0x55")).Distinct().OrderBy(c => c).ToArray();
		// Distinct and sorted, so the order in which the words arrived does not matter.
		Assert.Equal(new[] { "0x5500", "0x5550", "0x5555", "0x5570", "0x5590", "0x55DA" }, drive);
	}

	[Fact]
	public void SpeedBarSnapsToSeventeenPlacesKeptAcrossRuns()
	{
		// Both runs share one folder, so the second run starts from what the first one saved.
		string folder = App.NewFolder();
		string bar = "down Control 01 screen/Control 01 range btn 512 76\nmove 0 ";
		string o = App.Run(ToDirection + bar + "900 76\nup 0\nwait 0.5\n" + bar + "100 76\nup 0\nwait 0.5\n" + bar + "472 76\nup 0\nwait 0.5\nshow Control 01 screen/Control 01 range btn\n", null, folder);
		// Changes collapses repeated words, leaving the starting word and then one word for each
		// of the drags to x 900, 100 and 472.
		Assert.Equal(new[] { "0xFF00", "0xFF08", "0xFF80", "0xFF10" }, App.Changes(App.Robot(o).Where(c => c.StartsWith("0xFF")).ToArray()));
		Assert.Contains("position (-29.0, -308.0, 990.0)", App.Shown(o, "Control 01 screen/Control 01 range btn"));
		o = App.Run(ToDirection + "show Control 01 screen/Control 01 range btn\n", null, folder);
		// On entering the screen, the second run sends the word the first run left, 0xFF10, twice.
		Assert.Equal(new[] { "0xFF10", "0xFF10" }, App.Robot(o).Where(c => c.StartsWith("0xFF")));
		Assert.Contains("position (-29.0, ", App.Shown(o, "Control 01 screen/Control 01 range btn"));
	}

	[Fact]
	public void RouteTurnsByThresholdsOfFiveAndFifteenDegrees()
	{
		// headings of the drawn segments, in degrees from the screen's x axis
		float x = 300f, y = 100f;
		string path = "down Control 05 screen/Control 05 map 300 100\n";
		// The turns between segments are 10, 20, 10, 20 and 2 degrees, on both sides of the 5 and
		// 15 degree thresholds.
		foreach (float heading in new[] { 90f, 80f, 60f, 70f, 90f, 88f }) {
			// Each segment is 70 units long at its heading: from (300, 100), a heading of 90
			// reaches (300, 170), and 80 then reaches about (312.2, 238.9).
			x += 70f * (float)Math.Cos(heading * Math.PI / 180);
			y += 70f * (float)Math.Sin(heading * Math.PI / 180);
			// Formatted with one decimal and the invariant culture so that the host parses the
			// point.
			path += string.Format(CultureInfo.InvariantCulture, "move 0 {0:F1} {1:F1}\n", x, y);
		}
		string o = App.Run(LastUserTests.ToRoute + path + "up 0\nwait 12\n");
		Assert.Equal(new[] { "0x6600", "0x6610", "0x6619", "0x6610", "0x661B", "0x6610", "0x6611", "0x6610", "0x6613", "0x6610", "0x6600" },
			App.Changes(App.Robot(o).Where(c => c.StartsWith("0x66")).ToArray()));
	}

	[Fact]
	public void RouteMergesPointsUnderTwentyApart()
	{
		// Ten moves straight up, 5 units apart, 50 units in all.
		string path = "down Control 05 screen/Control 05 map 300 100\n" + string.Concat(Enumerable.Range(1, 10).Select(i => "move 0 300 " + (100 + 5 * i) + "\n"));
		string o = App.Run(LastUserTests.ToRoute + path + "up 0\nwait 5\n");
		// Counts the "move_time" lines the route prints.
		Assert.Equal(2, o.Split('\n').Count(l => l.StartsWith("move_time")));
	}

	[Fact]
	public void MenuSwipeNeedsMoreThan170AndWrapsAround()
	{
		string icon = UserTests.Icon;
		// The first drag moves 160 to the left and the second 180; a later drag goes 100 to the
		// right and comes back to where it started.
		string o = App.Run(App.Linked + "down " + icon + "1 512 384\nmove 0 352 384\nup 0\nwait 2\nshow Mainmenu screen/frame\n"
			+ "down " + icon + "1 512 384\nmove 0 332 384\nup 0\nwait 2\n" + UserTests.Swipe(2, false) + UserTests.Swipe(1, false) + UserTests.Swipe(6, true)
			+ "down " + icon + "1 512 384\nmove 0 612 384\nmove 0 512 384\nup 0\nwait 1\n" + UserTests.Swipe(1, true));
		// The 160 drag leaves the frame unturned.
		Assert.Contains("angles (0.0, 0.0, 0.0)", App.Shown(o, "Mainmenu screen/frame"));
		// a drag that comes back to where it began leaves the wheel free to turn again
		Assert.Equal(new[] { "0x5500", "0x6600", "0x5500", "0x8800", "0x5500", "0x6600" }, App.Changes(App.Robot(o).Where(c => c.EndsWith("00")).ToArray()));
	}

	[Fact]
	public void TwoSongListHasABlankThirdRow()
	{
		// With two songs, pick 2 leaves the list open at y -21 and plays nothing, and pick 1 plays
		// b.mp3 and moves the list to x 2000.
		string o = App.Run(MoreUserTests.ToMusic + "tap Music screen/music touch song list\npick 2\nwait 1\nshow Music screen/music list bg\npick 1\nwait 1\nshow Music screen/music list bg\n",
			new[] { "a.mp3", "b.mp3" });
		Assert.Contains("position (0.0, -21.0, 290.0)", App.Shown(o, "Music screen/music list bg", 0));
		Assert.Equal(new[] { "music volume 0.5", "music play 1 b.mp3" }, o.Split('\n').Where(l => l.StartsWith("music ")));
		Assert.Contains("position (2000.0, 0.0, 290.0)", App.Shown(o, "Music screen/music list bg", 1));
	}

	[Fact]
	public void RecordSlotStates()
	{
		// One folder is kept for three runs, so the recording made in the first run is there in
		// the next two.
		string folder = App.NewFolder();
		string slot = UserTests.Slot + "4";
		// Taps slot 4 and starts recording, stops it after 1 second, then waits for the recording
		// to finish.
		App.Run(UserTests.ToRecord + "tap " + slot + "\ntap Record screen/Record btn record\nwait 1\ntap Record screen/Record btn record\nwait 4.2\n", null, folder);
		// a slot with a voice: a tap plays it, shows delete, not record; a tap while it plays stops it
		string o = App.Run(UserTests.ToRecord + "tap " + slot + "\nwait 0.1\nshow Record screen/Record btn del\nshow Record screen/Record btn record\nshow Main Camera\n"
			+ "tap " + slot + "\nshow " + slot + "\nshow Main Camera\n", null, folder);
		// Hidden objects stand at 10000 (Game.obj_off), so "10000" in a shown position marks a
		// hidden button.
		Assert.DoesNotContain("10000", App.Shown(o, "Record screen/Record btn del"));
		Assert.Contains("10000", App.Shown(o, "Record screen/Record btn record"));
		Assert.Contains("PlayWavFromDevice", App.Shown(o, "Main Camera", 0));
		Assert.Contains("sprite recoder_btn_voice04", App.Shown(o, slot));
		Assert.DoesNotContain("PlayWavFromDevice", App.Shown(o, "Main Camera", 1));
		// the direction screen's play button plays it
		o = App.Run(ToDirection + "show Control 01 screen/Control 01 play btn 04\ntap Control 01 screen/Control 01 play btn 04\nwait 0.1\nshow Main Camera\n", null, folder);
		Assert.Contains("alpha 1 ", App.Shown(o, "Control 01 screen/Control 01 play btn 04"));
		Assert.Contains("sound RecordFace04 playing", App.Shown(o, "Main Camera"));
		// its file gone: the slot is empty again
		File.Delete(Path.Combine(folder, "data", "RecordFace04.wav"));
		o = App.Run(UserTests.ToRecord + "show " + slot + "\ntap " + slot + "\nshow Record screen/Record btn record\n", null, folder);
		Assert.Contains("sprite recoder_btn_addvoice", App.Shown(o, slot));
		Assert.DoesNotContain("10000", App.Shown(o, "Record screen/Record btn record"));
	}
}
