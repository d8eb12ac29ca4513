// Stand-in for the game's ScriptManagerWrappers.ScriptManagerManaged: the script manager and its engine.
using System;
using System.Collections.Generic;

namespace ScriptManagerWrappers
{
	public class ScriptManagerManaged
	{
		public static ScriptManagerManaged Instance { get; } = new ScriptManagerManaged();

		public ScriptEngine Engine { get; } = new ScriptEngine();

		public static void Trace(string format, params object[] args)
		{
			Console.WriteLine(string.Format(format, args));
		}
	}

	public class ScriptEngine
	{
		// The folders the engine imports scripts from, in the order they were added.
		public List<string> Paths { get; } = new List<string>();

		public void AddToPath(string path)
		{
			Paths.Add(path);
		}
	}
}
