// Stand-in for the game's RefTargetWrapper: a managed handle on a native game object.
using System;

namespace ScriptManagerWrappers
{
	public class RefTargetWrapper
	{
		public IntPtr pRefTarget;
	}
}
