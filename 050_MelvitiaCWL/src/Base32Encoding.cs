/*
 * Converts bytes to and from Base32 text by running the bits through an int buffer, five bits per
 * character. ToString pads the last partial group with zero bits and writes no '='; ToBytes drops
 * trailing bits that do not fill a byte, so the two round-trip.
 */
using System;
using System.Text;

namespace Melvitia.CWL
{
    /// <summary>
    /// Base32 (RFC 4648 alphabet, no padding) of the registration, activation and deactivation codes
    /// </summary>
    public static class Base32Encoding
    {
        private const string ALPHABET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public static string ToString(byte[] input)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            // Capacity is the character count rounded up: 2 bytes are 16 bits, (16 + 4) / 5 = 4
            // characters.
            StringBuilder sb = new StringBuilder((input.Length * 8 + 4) / 5);
            int buffer = 0, bits = 0;
            foreach (byte b in input)
            {
                // High bits shift out of the int over long input, but only the low bits + 8 bits
                // (at most 12) are ever read.
                buffer = (buffer << 8) | b;
                bits += 8;
                while (bits >= 5)
                {
                    sb.Append(ALPHABET[(buffer >> (bits - 5)) & 0x1F]);
                    bits -= 5;
                }
            }
            // One byte 0xFF gives '7' (top five ones), then the last three ones padded to 11100 =
            // 28, '4': "74".
            if (bits > 0) { sb.Append(ALPHABET[(buffer << (5 - bits)) & 0x1F]); }
            return sb.ToString();
        }

        /// <summary>Bytes of a Base32 text; '-', spaces and '=' are skipped. Throws FormatException on another character.</summary>
        public static byte[] ToBytes(string input)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            var result = new System.Collections.Generic.List<byte>(input.Length * 5 / 8);
            int buffer = 0, bits = 0;
            // Upper-casing makes lowercase input valid.
            foreach (char c in input.ToUpperInvariant())
            {
                if (c == '-' || c == '=' || char.IsWhiteSpace(c)) { continue; }
                int val = ALPHABET.IndexOf(c);
                if (val < 0) { throw new FormatException("Not a Base32 character: " + c); }
                buffer = (buffer << 5) | val;
                bits += 5;
                if (bits >= 8)
                {
                    // "74" gives buffer 1020 after ten bits, so 0xFF comes out and the two
                    // leftover zero bits are dropped.
                    result.Add((byte)(buffer >> (bits - 8)));
                    bits -= 8;
                }
            }
            return result.ToArray();
        }
    }
}
