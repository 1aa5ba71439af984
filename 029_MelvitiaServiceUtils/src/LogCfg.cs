/*
 * Settings of one log, kept as an application setting of this type (XML in the program's .config):
 * the types to append, the file to append them to and whether they also go to the event log.
 */
namespace Melvitia.ServiceUtils
{
	public class LogCfg
	{
		/// <summary>
		/// Null keeps the log's own choice (Log.LOG_STANDARD).
		/// </summary>
		public LogTypeEnum[] WhatTypesToAppend { get; set; }

		/// <summary>
		/// A relative path is taken from the program's folder; null or empty writes no file.
		/// </summary>
		public string FilePath { get; set; }

		public bool WriteToEventLog { get; set; }
	}
}
