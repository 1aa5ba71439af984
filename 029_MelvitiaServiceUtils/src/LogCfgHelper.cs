/*
 * Applies a log's settings to the log at service start.
 */
using System;
using System.IO;

namespace Melvitia.ServiceUtils
{
	public static class LogCfgHelper
	{
		/// <summary>
		/// source is the event log source the log writes under when cfg asks for the event log. A
		/// missing setting (null cfg) leaves the log as it is.
		/// </summary>
		public static void ApplyConfToLog(LogCfg cfg, Log log, string source)
		{
			if (cfg == null)
				return;

			if (cfg.WhatTypesToAppend != null)
				log.WhatTypesToAppend = cfg.WhatTypesToAppend;

			log.FilePath = string.IsNullOrEmpty(cfg.FilePath) ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cfg.FilePath);
			log.EventLog = cfg.WriteToEventLog ? EventLogHelper.CreateEventLogForSource(source) : null;
		}
	}
}
