using System.Globalization;
using System.Linq;

namespace Melvitia.Configuration.Types.XPortFlash
{
    /// <summary>
    /// Checks of the text a LAN adapter setting is typed in, giving the value the flash holds.
    /// </summary>
    public static class SetupDataHelper
    {
        public static bool CheckASCIIChars(string value)
        {
            return value == null || value.All(c => c < 128);
        }

        /// <summary>
        /// Dotted IPv4 address, four numbers 0-255.
        /// </summary>
        public static bool CheckIPAddress(string value, out byte[] address)
        {
            address = null;
            string[] parts = (value ?? string.Empty).Split('.');
            if (parts.Length != 4)
                return false;
            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                if (!byte.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out bytes[i]))
                    return false;
            }
            address = bytes;
            return true;
        }

        /// <summary>
        /// Dotted subnet mask whose ones stand together from the top; hostBits is the count of its zero bits.
        /// </summary>
        public static bool CheckSubnetMask(string value, out byte hostBits)
        {
            hostBits = 0;
            byte[] mask;
            if (!CheckIPAddress(value, out mask))
                return false;
            uint hostPart = ~(uint)(mask[0] << 24 | mask[1] << 16 | mask[2] << 8 | mask[3]);
            if ((hostPart & (hostPart + 1)) != 0)
                return false;
            for (; hostPart != 0; hostPart >>= 1)
                hostBits++;
            return true;
        }

        public static bool CheckTwoByteValue(string value, out ushort result)
        {
            return ushort.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out result);
        }
    }
}
