using System;
using System.IO;

namespace Melvitia.MSXUtils
{
    /// <summary>
    /// Storage of extended MSX files.
    /// </summary>
    public static class MSXStorage
    {
        /// <summary>
        /// Encodes the entries and writes them to their FileName, creating its folder; an encoding
        /// error is thrown as InvalidDataException.
        /// </summary>
        public static void SaveToFileResultByException(MSXEntries entries)
        {
            byte[] data;
            MSXErrorCodes error = entries.ToByteArray(out data);
            if (error != MSXErrorCodes.NoError)
            {
                throw new InvalidDataException(string.Format("MSX file {0} not encoded: {1}", entries.FileName, error));
            }

            string dir = Path.GetDirectoryName(entries.FileName);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(entries.FileName, data);
        }
    }
}
