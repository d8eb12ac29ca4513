// Does the game's part: builds a small menu of stand-in items and calls each of RadCapTools' jobs.
using System;
using RadCapTools;
using ScriptManagerWrappers;

class Program
{
	static void Main(string[] args)
	{
		FocusMenuItemWrapper play = new FocusMenuItemWrapper { Name = "play" };
		FocusMenuItemWrapper quit = new FocusMenuItemWrapper { Name = "quit" };
		FocusMenuItemWrapper back = new FocusMenuItemWrapper { Name = "back" };
		ControlGroupWrapper main = new ControlGroupWrapper { Name = "main", Controls = new MenuItemWrapper[] { play, quit } };

		// The config path is relative to the data folder and falls back to a default when no
		// argument is given; back is passed at top level, while play and quit are reached only
		// through the group main, which the config names as main/play and main/quit.
		RCT_UI.initTouchPads(args.Length > 0 ? args[0] : "menu/touchpads.xml", main, back);
		foreach (var (path, item) in new[] { ("main/play", play), ("main/quit", quit), ("back", back) })
			Console.WriteLine("{0}: {1}", path, string.Join("; ", item.TouchPads));

		Console.WriteLine("ExecutionDirectory: " + RCT_Utils.ExecutionDirectory);
		Console.WriteLine("DataDirectory: " + RCT_Utils.DataDirectory);
		Console.WriteLine("ScriptsDirectory: " + RCT_Utils.ScriptsDirectory);
		Console.WriteLine("getAbsPath(\"data/scripts/menu.py\"): " + RCT_Utils.getAbsPath("data/scripts/menu.py"));

		// The engine receives the folder resolved under DataDirectory, not the relative string
		// given here.
		RCT_Utils.addImportPath("scripts/lib");
		Console.WriteLine("Engine import folders: " + string.Join(", ", ScriptManagerManaged.Instance.Engine.Paths));

		// The handler reads Result on each call, so it is set before each sub-command; the short
		// form passes three values and leaves the rest to executeSubCommand.
		NativeSubCommands native = new NativeSubCommands { Result = 1 };
		byte shortForm = RCT_Utils.executeSubCommand(native.Wrapper, 0x10, 2, 3);
		native.Result = 0;
		byte fullForm = RCT_Utils.executeSubCommand(native.Wrapper, 0x11, 2, 3, 4, 0, 1);
		Console.WriteLine("Sub-command (short form) reached the game as {0} and returned {1}", string.Join(", ", native.Calls[0]), shortForm);
		Console.WriteLine("Sub-command (full form) reached the game as {0} and returned {1}", string.Join(", ", native.Calls[1]), fullForm);
	}
}
