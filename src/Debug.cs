/*
 * Formats messages and writes them to Trace with a RadCapTools prefix.
 */
using System.Diagnostics;

namespace RadCapTools
{
	internal class Debug
	{
		public static void log(string fmt, params object[] args)
		{
			Trace.WriteLine(string.Format("[RadCapTools]: "+fmt, args));
		}
	}
}
