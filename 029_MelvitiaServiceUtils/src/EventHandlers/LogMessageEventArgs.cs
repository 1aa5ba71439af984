/*
 * Packages one log entry's level, text and exception as event data whose properties are set only
 * by the constructor.
 */
using System;

namespace Melvitia.ServiceUtils.EventHandlers
{
	public class LogMessageEventArgs : EventArgs
	{
		public LogTypeEnum LogType { get; private set; }
		public string Message { get; private set; }
		public Exception Exception { get; private set; }

		/// <summary>
		/// Arguments are stored unchecked, so a null message or exception passes through as given.
		/// </summary>
		public LogMessageEventArgs(LogTypeEnum aLogType, string aMessage, Exception aException)
		{
			LogType = aLogType;
			Message = aMessage;
			Exception = aException;
		}

		public LogMessageEventArgs(LogTypeEnum aLogType, string aMessage) : this(aLogType, aMessage, null)
		{
		}
	}
}
