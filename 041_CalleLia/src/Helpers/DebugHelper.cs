/*
 * Returns the caller's member name, line and file path as one string, for example
 * "Save();line:42;path", with each part filled in by the compiler.
 */
using System.Runtime.CompilerServices;

namespace CalleLia.Helpers
{
    public static class DebugHelper
    {
        public static string GetCallerDebugInfo(
            [CallerMemberName] string name = "",
            [CallerLineNumber] int line = -1,
            [CallerFilePath] string path = ""
        )
        {
            return $"{name}();line:{line};{path}";
        }
    }
}
