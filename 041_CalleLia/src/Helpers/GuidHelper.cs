/*
 * Converts a Guid to a 22-character Base64 string and back. Its 16 bytes encode to 24 characters,
 * the last two always being '=' padding, which is dropped here and appended again when decoding.
 */
using System;

namespace CalleLia.Helpers
{
    public static class GuidHelper
    {
        /// <summary>
        /// Guid2Str (Short Guid code)
        /// </summary>
        public static string GuidToShortGuidStr(Guid g)
        {
            return Convert.ToBase64String(g.ToByteArray()).Substring(0, 22);
        }

        public static Guid ShortGuidStrToGuid(string shortGuidStr)
        {
            return new Guid(Convert.FromBase64String(shortGuidStr + "=="));
        }
    }
}
