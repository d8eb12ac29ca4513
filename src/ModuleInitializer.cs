using System.Runtime.CompilerServices;

namespace RadCapTools
{
    public class ModuleInitializer
    {
        private static bool _alreadyExecuted = false;

		private ModuleInitializer()
		{
		}

        internal static void Run()
        {
            // Only the first call gets past this guard; the flag is never reset.
            if (_alreadyExecuted)
            {
                return;
            }
            _alreadyExecuted = true;
        }
    }
}
