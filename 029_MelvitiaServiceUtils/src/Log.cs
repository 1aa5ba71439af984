/*
 * Base of the singleton logs of the services. An entry whose type is among WhatTypesToAppend is
 * written with its time and type to the log file and to the event log that LogCfgHelper sets from
 * the log's LogCfg; a log with neither writes nowhere.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Melvitia.ServiceUtils
{
	public class Log
	{
		/// <summary>
		/// Turns logged data into another form (e.g. a decoded packet) written beside the raw data.
		/// </summary>
		public delegate byte[] DataDecoder(byte[] data);

		/// <summary>
		/// Types a log appends until its configuration names others.
		/// </summary>
		public static readonly LogTypeEnum[] LOG_STANDARD =
		{
			LogTypeEnum.Info, LogTypeEnum.Warning, LogTypeEnum.Error, LogTypeEnum.ErrorToUser, LogTypeEnum.Success,
			LogTypeEnum.Support, LogTypeEnum.DATALINK_EVENT_LOG
		};

		private readonly object appendLock = new object();
		private volatile LogTypeEnum[] whatTypesToAppend = LOG_STANDARD;

		public LogTypeEnum[] WhatTypesToAppend
		{
			get { return whatTypesToAppend; }
			set { whatTypesToAppend = value ?? new LogTypeEnum[0]; }
		}

		/// <summary>
		/// File the entries are appended to; null or empty writes no file.
		/// </summary>
		public string FilePath { get; set; }

		/// <summary>
		/// Event log the entries are written to; null writes none.
		/// </summary>
		public EventLog EventLog { get; set; }

		public bool CanAppend(LogTypeEnum type)
		{
			return Array.IndexOf(whatTypesToAppend, type) >= 0;
		}

		protected void InternalAppend(LogTypeEnum type, string msg)
		{
			if (!CanAppend(type))
				return;

			lock (appendLock)
			{
				// A failing target must not break the code that logs, which often logs from a catch.
				try
				{
					if (!string.IsNullOrEmpty(FilePath))
						File.AppendAllText(FilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}: {2}{3}", DateTime.Now, type, msg, Environment.NewLine));
				}
				catch (Exception) { }

				try
				{
					if (EventLog != null)
						EventLog.WriteEntry(msg, ToEntryType(type));
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Appends msg with data in hex as a DataVerbose entry, followed by what decoder makes of the
		/// data when a decoder is given.
		/// </summary>
		protected void InternalAppendData(string msg, byte[] data, DataDecoder decoder)
		{
			if (!CanAppend(LogTypeEnum.DataVerbose))
				return;

			StringBuilder sb = new StringBuilder(msg).AppendLine().Append(ToHex(data));
			if (decoder != null && data != null)
			{
				sb.AppendLine().Append("Decoded: ");
				try
				{
					sb.Append(ToHex(decoder(data)));
				}
				catch (Exception ex)
				{
					sb.Append("decoding failed: " + ex.Message);
				}
			}

			InternalAppend(LogTypeEnum.DataVerbose, sb.ToString());
		}

		public string ToDebugString()
		{
			return string.Format("{0}: WhatTypesToAppend: {1}; File: {2}; EventLog source: {3}", GetType().Name,
				string.Join(", ", whatTypesToAppend), FilePath, EventLog == null ? null : EventLog.Source);
		}

		private static string ToHex(byte[] data)
		{
			return data == null ? "null" : BitConverter.ToString(data).Replace('-', ' ');
		}

		private static EventLogEntryType ToEntryType(LogTypeEnum type)
		{
			switch (type)
			{
				case LogTypeEnum.Error:
				case LogTypeEnum.ErrorVerbose:
				case LogTypeEnum.ErrorToUser:
				case LogTypeEnum.EXCEPTION:
					return EventLogEntryType.Error;
				case LogTypeEnum.Warning:
				case LogTypeEnum.WarningVerbose:
				case LogTypeEnum.FALSE_ALARM:
					return EventLogEntryType.Warning;
				default:
					return EventLogEntryType.Information;
			}
		}
	}
}
