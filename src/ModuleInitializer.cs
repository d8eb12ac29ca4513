using System.Runtime.CompilerServices;

namespace RadCapTools
{
    public class ModuleInitializer
    {
        private static bool _alreadyExecuted = false;

		private ModuleInitializer()
		{
		}

        [ModuleInitializer]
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

namespace System.Runtime.CompilerServices
{
    // net48 lacks this attribute type; the compiler only needs one declared by this name.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
