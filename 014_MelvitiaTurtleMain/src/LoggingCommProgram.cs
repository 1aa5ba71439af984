/*
 * Writes time-stamped diagnostic lines to TurtleLog.txt on the desktop, but only while IsLogging
 * is true. Turning logging on starts a new file, and later calls append to it. One lock serialises
 * all writes.
 */
using System;
using System.IO;

namespace Melvitia.Turtle.Main
{
	public static class LoggingCommProgram
	{
		private static string file = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\TurtleLog.txt";
		private static bool isLogging;

		public static bool IsLogging
		{
			get { return isLogging; }
			set
			{
				isLogging = value;
				if (value) { CreateFile("Start logging."); }
			}
		}

		private static void CreateFile(string text)
		{
			if (IsLogging)
			{
				lock (locker)
				{
					// Opening without append overwrites any earlier log.
					using (StreamWriter writer = new StreamWriter(file))
					{
						writer.WriteLine("Time: {0}  {1}", DateTime.Now.ToLongTimeString(), text);
					}
				}
			}
		}

		public static void SaveTextToFile(string text)
		{
			if (IsLogging)
			{
				lock (locker)
				{
					using (StreamWriter writer = new StreamWriter(file, true))
					{
						writer.WriteLine("Time: {0} {1}", DateTime.Now.ToLongTimeString(), text);
					}
				}
			}
		}

		private static object locker = new object();
		private static long bytes = GC.GetTotalMemory(false);

		/// <summary>
		/// Logs the managed heap size in whole megabytes against the previous call. For example,
		/// 12,500,000 then 15,800,000 bytes gives 12, 15 and 3 MB. Re-entering the lock through
		/// SaveTextToFile is allowed because Monitor locks are reentrant.
		/// </summary>
		public static void SaveMemoryToFile(string text)
		{
			if (IsLogging)
			{
				lock (locker)
				{
					long oldBytes = bytes;
					long GCTotalMemory = GC.GetTotalMemory(false);
					long diff = GCTotalMemory - oldBytes;
					bytes = GCTotalMemory;
					SaveTextToFile(string.Format("{3}: Stary stav: {0,7} MB, novy stav: {1,7} MB, rozdil: {2,7} MB", oldBytes / 1000000, GCTotalMemory / 1000000, diff / 1000000, text));
				}
			}
		}
	}
}
