namespace EvdaVan.ConvertUtils
{
    public static class Hexa
    {
        /// <summary>
        /// Byte as two hexadecimal digits (upper case).
        /// </summary>
        public static string ByteToString(byte b)
        {
            return b.ToString("X2");
        }
    }
}
