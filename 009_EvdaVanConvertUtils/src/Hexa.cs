using System.Text;

namespace EvdaVan.ConvertUtils
{
    public static class Hexa
    {
        /// <summary>
        /// Two uppercase hex digits, e.g. 10 gives "0A".
        /// </summary>
        public static string ByteToString(byte value)
        {
            return value.ToString("X2");
        }

        /// <summary>
        /// count bytes from index as uppercase hex digits without separators.
        /// </summary>
        public static string ByteArrayToString(byte[] data, int index, int count)
        {
            StringBuilder sb = new StringBuilder(count * 2);
            for (int i = index; i < index + count; i++)
            {
                sb.Append(ByteToString(data[i]));
            }
            return sb.ToString();
        }
    }
}
