/*
 * Looks up a localized UI string by key and culture name. Any exception, such as one for an
 * unknown culture name, is swallowed and leaves the empty initial result.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Text;
using CalleLia.Resources;

namespace CalleLia.Helpers
{
    public static class ResourcesHelperCommon
    {
        internal static string GetString(string key, string ln)
        {
            string result = "";

            try
            {
                // ResourceManager returns null for a key it cannot find, so callers can receive
                // null as well as an empty string.
                result = TextToUI.ResourceManager.GetString(key, new CultureInfo(ln));
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
