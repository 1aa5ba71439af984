/*
 * Returns the application resource under the given key when it is a string, and an empty string
 * when it is missing or of another type.
 */
using System.Windows;

namespace Melvitia.Turtle.ControlLibrary.Helpers
{
    public static class ResourceHelper
    {
        public static string FindPathFromResources(string aResName)
        {
            var r = Application.Current.TryFindResource(aResName);
            if (r != null && r is string)
                return (string)r;
            else
                return "";
        }
    }
}
