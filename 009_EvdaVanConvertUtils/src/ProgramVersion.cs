using System;
using System.Reflection;

namespace EvdaVan.ConvertUtils
{
    public static class ProgramVersion
    {
        private static Version GetProgramVersion()
        {
            Assembly asm = Assembly.GetEntryAssembly();
            return asm == null ? null : asm.GetName().Version;
        }

        /// <summary>
        /// Version of the running program as 16 bytes: major, minor, build and revision, each an
        /// Int32 little endian; null when no program assembly is known.
        /// </summary>
        public static byte[] GetVersion()
        {
            Version v = GetProgramVersion();
            if (v == null) return null;
            byte[] data = new byte[16];
            int[] parts = { v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0) };
            for (int i = 0; i < 4; i++)
            {
                Array.Copy(BitConverter.GetBytes(parts[i]), 0, data, i * 4, 4);
            }
            return data;
        }

        public static string GetVersionToString()
        {
            Version v = GetProgramVersion();
            return v == null ? string.Empty : v.ToString();
        }
    }
}
