using System;

namespace Melvitia.CWL
{
    /// <summary>
    /// Encoding of the code bytes sent to the licence server: each byte is XORed with the key repeated
    /// and with the previous encoded byte, so the same operation in reverse decodes it.
    /// The scheme the licence server expects is not in the sources; this one is this build's own.
    /// </summary>
    public static class CwlEncoding
    {
        public static byte[] EncodeCWL(byte[] data, byte[] key)
        {
            if (data == null) { throw new ArgumentNullException("data"); }
            if (key == null || key.Length == 0) { throw new ArgumentException("key"); }

            byte[] result = new byte[data.Length];
            byte prev = 0;
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = (byte)(data[i] ^ key[i % key.Length] ^ prev);
                prev = result[i];
            }
            return result;
        }
    }
}
