/*
 * Checks RCT_Utils against the stubs: the folder properties, the import path handed to the script
 * engine, and sub-command calls through the NativeSubCommands handler, which records every
 * argument it receives.
 */
using System;
using RadCapTools;
using ScriptManagerWrappers;
using Xunit;

public class UtilsTests
{
	[Fact]
	public void FoldersLieUnderTheGamesFolder()
	{
		// The copy of the Mono runtime in the test output folder is the game's executable.
		Assert.Equal(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), RCT_Utils.ExecutionDirectory);
		// Paths are joined with backslashes, so a/b.py becomes ExecutionDirectory\a\b.py.
		Assert.Equal(RCT_Utils.ExecutionDirectory+"\\a\\b.py", RCT_Utils.getAbsPath("a/b.py"));
		Assert.Equal(RCT_Utils.ExecutionDirectory+"\\data", RCT_Utils.DataDirectory);
		Assert.Equal(RCT_Utils.DataDirectory+"\\scripts", RCT_Utils.ScriptsDirectory);
	}

	[Fact]
	public void AddImportPathHandsTheDataFolderToTheEngine()
	{
		RCT_Utils.addImportPath("scripts/lib");
		Assert.Contains(RCT_Utils.DataDirectory+"\\scripts\\lib", ScriptManagerManaged.Instance.Engine.Paths);
	}

	[Fact]
	public void ExecuteSubCommandCallsTheNativeFunction()
	{
		NativeSubCommands native = new NativeSubCommands { Result = 42 };
		Assert.Equal(42, RCT_Utils.executeSubCommand(native.Wrapper, 7, 8, 9));
		native.Result = 5;
		Assert.Equal(5, RCT_Utils.executeSubCommand(native.Wrapper, 1, 2, 3, 4, 5, 6));
		// The short form arrives with p3, p4 and p5 filled as 0, 1 and 0.
		Assert.Equal(new uint[] { 7, 8, 9, 0, 1, 0 }, native.Calls[0]);
		Assert.Equal(new uint[] { 1, 2, 3, 4, 5, 6 }, native.Calls[1]);
	}
}
