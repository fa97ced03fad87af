// One test a job of the app, each driving the start program on typed input.
using System.IO;
using System.Linq;
using Xunit;

public class JobTests
{
	const string Icon = "Mainmenu screen/frame/Mainmenu icon 0";

	// the wheel turns one icon: to the next (left) or the previous (right)
	static string Swipe(int icon, bool toNext)
	{
		return "down " + Icon + icon + " 512 384\nmove 0 " + (toNext ? 300 : 700) + " 384\nup 0\nwait 2\n";
	}

	[Fact]
	public void StartLinksTheRobotAndFollowsTheLink()
	{
		string o = App.Run("wait 11\nshow BT status\nwait 3\nshow BT status\nbt off\nwait 1\nshow BT status\nwait 5\nbt on\nwait 11\nshow BT status\nwait 2\nshow BT status\n");
		Assert.Contains("alpha 0.3", App.Shown(o, "BT status", 0));
		Assert.Contains("alpha 1 ", App.Shown(o, "BT status", 1));
		Assert.Equal(new[] { "0x5500", "0x5500" }, App.Robot(o).Where(c => c != "open"));
		Assert.Contains("alpha 0.3", App.Shown(o, "BT status", 2));
		Assert.Contains("alpha 0.3", App.Shown(o, "BT status", 3));
		Assert.Contains("alpha 1 ", App.Shown(o, "BT status", 4));
	}
}
