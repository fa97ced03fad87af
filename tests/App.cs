// Runs the start program (host/) as a user does, on typed input, in a fresh load of the app: the
// app keeps its state in static fields, so each run gets its own copy of the scripts and the engine.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class App
{
	/// <summary>
	/// Collectible context, so Unload can free it; a null from Load hands every other assembly to
	/// the default context, shared by all runs.
	/// </summary>
	class FreshLoad : AssemblyLoadContext
	{
		public FreshLoad() : base(true) { }
		protected override Assembly Load(AssemblyName name)
		{
			// Only these two load anew, so Host binds to this load's RobotApp and both start with
			// fresh static fields.
			return name.Name == "RobotApp" || name.Name == "Host" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}

	// a run begins after the robot's link is up and the menu stands
	public const string Linked = "wait 14\n";

	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "robot-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "music"));
		Directory.CreateDirectory(Path.Combine(dir, "data"));
		return dir;
	}

	// songs: file names made in the music folder; setup: a build setting set on the fresh load
	public static string Run(string input, string[] songs = null, string folder = null, Action<Assembly> setup = null)
	{
		folder = folder ?? NewFolder();
		// Every song gets the same four bytes; the tests go only by the names.
		foreach (string song in songs ?? new string[0]) File.WriteAllBytes(Path.Combine(folder, "music", song), new byte[] { 0xFF, 0xFB, 0x90, 0x00 });
		FreshLoad load = new FreshLoad();
		Assembly app = load.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "RobotApp.dll"));
		Assembly host = load.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		// Runs before the entry point, so a static set here holds from the first frame.
		if (setup != null) setup(app);
		// Saved so the finally block can restore them; a later test would otherwise read and write
		// this run's spent reader and writer.
		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		try {
			Console.SetIn(new StringReader(input));
			Console.SetOut(output);
			// The one argument is the music folder, then the data folder.
			host.EntryPoint.Invoke(null, new object[] { new[] { Path.Combine(folder, "music"), Path.Combine(folder, "data") } });
		} finally {
			Console.SetIn(stdin);
			Console.SetOut(stdout);
			load.Unload();
		}
		return output.ToString();
	}

	public static int Count(string output, string line)
	{
		// TrimEnd drops a trailing '\r' or spaces, so only whole lines count.
		return output.Split('\n').Count(l => l.TrimEnd() == line);
	}

	// the line that "show PATH" printed, the n-th time
	public static string Shown(string output, string path, int n = 0)
	{
		// The ": " keeps "a" from matching "a b: "; ElementAt throws when there are fewer than n+1
		// such lines, failing the test there.
		return output.Split('\n').Where(l => l.StartsWith(path + ": ")).ElementAt(n);
	}

	// each run of equal commands once
	public static string[] Changes(string[] commands)
	{
		// For example, {A, A, B, A} gives {A, B, A}.
		return commands.Where((c, i) => i == 0 || c != commands[i - 1]).ToArray();
	}

	public static string[] Robot(string output)
	{
		// Substring(6) drops "robot ", so "robot 0x5500" gives "0x5500".
		return output.Split('\n').Where(l => l.StartsWith("robot 0x")).Select(l => l.Substring(6).TrimEnd()).ToArray();
	}
}
