using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Melvitia.StringUtils
{
    /// <summary>
    /// Strings read from device data, and the texts of debug dumps and exception messages.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Indent of every line a debug dump nests into another.
        /// </summary>
        public const string INDENT = "    ";

        /// <summary>
        /// Reads at most length bytes from index (Encoding.Default) up to the first terminator.
        /// </summary>
        public static string GetTerminatedString(byte[] data, int index, int length, byte terminator)
        {
            int end = Array.IndexOf(data, terminator, index, length);
            return Encoding.Default.GetString(data, index, (end < 0 ? index + length : end) - index);
        }

        /// <summary>
        /// "name: value" for a debug dump; bytes are written as hex, e.g. "FW: 01 02 0A 00".
        /// </summary>
        public static string DbgFmtEx<T>(T value, string name)
        {
            IEnumerable<byte> bytes = value as IEnumerable<byte>;
            string text = bytes != null ? string.Join(" ", bytes.Select(b => b.ToString("X2"))) : Convert.ToString(value);
            return string.Format("{0}: {1}", name, text);
        }

        /// <summary>
        /// An exception message naming where it arose: "name: message".
        /// </summary>
        public static string ExcDbgMsg(string message, string name)
        {
            return string.Format("{0}: {1}", name, message);
        }

        /// <summary>
        /// Appends each line of text to sb, indented.
        /// </summary>
        public static StringBuilder AppendWithIndent(this string text, StringBuilder sb)
        {
            return sb.AppendTextWithIndent(text);
        }

        /// <summary>
        /// Appends each line of text, indented, so a nested dump reads under its heading.
        /// </summary>
        public static StringBuilder AppendTextWithIndent(this StringBuilder sb, string text)
        {
            foreach (string line in (text ?? string.Empty).TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
            {
                sb.Append(INDENT).AppendLine(line);
            }
            return sb;
        }

        /// <summary>
        /// The text cut to at most maxLength characters.
        /// </summary>
        public static string Truncate(this string text, int maxLength)
        {
            return text.Length <= maxLength ? text : text.Substring(0, maxLength);
        }
    }
}
