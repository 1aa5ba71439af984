/*
 * Sigfox helpers that build a key identifier string from one to four bytes and detect the
 * placeholder values sent when a sample is missing.
 */
using EvdaVan.ConvertUtils;

using System;
using System.Linq;
using System.Text;

namespace CalleLia.Helpers
{
    public class SigfoxHelper
    {
        public static string GetKeyIdent(byte[] arr)
        {
            if ((arr.Length < 1) || (arr.Length > 4))
            {
                throw new ArgumentOutOfRangeException(nameof(arr), $"Sigfox KeyIdent as array must be of length 1..4.");
            }

            StringBuilder sb = new StringBuilder();
            foreach (byte b in arr)
            {
                // Leading zero bytes are skipped, but once a non-zero byte has been appended,
                // later zero bytes are kept. An input made only of zero bytes leaves the builder
                // empty and throws below.
                if ((b != 0) || (sb.Length != 0))
                {
                    sb.Append(Hexa.ByteToString(b));
                }
            }
            if (sb.Length == 0)
            {
                throw new ArgumentException("Argument " + nameof(arr) + " has all bytes set to zero.");
            }

            return sb.ToString().TrimStart(new char[] { '0' });
        }

        /// <summary>
        /// Sigfox island sends 100 or 101 values when no real value is available and sets error to true
        /// </summary>
        /// <param name="error"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool IsSampleValueNotAvailable(bool error, double val)
        {
            // The cast truncates toward zero. With error set, 100.9 counts as 100 and is flagged,
            // while 99.9 becomes 99 and is not.
            return error && (((int)val == 100) || ((int)val == 101));
        }
    }
}
