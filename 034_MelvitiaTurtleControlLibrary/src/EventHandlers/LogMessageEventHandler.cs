/*
 * Carries a log entry's type, message and optional exception to subscribers of a log event, via an
 * argument class and a matching handler delegate.
 */
namespace Melvitia.Turtle.ControlLibrary.EventHandlers
{
    using System;
    using Melvitia.ServiceUtils;

    public class LogMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Setters are private, so only the constructors assign these values.
        /// </summary>
        public LogTypeEnum LogType { get; private set; }
        public string Message { get; private set; }
        public Exception Exception { get; private set; }

        /// <summary>
        /// Chains to the full constructor, leaving Exception null.
        /// </summary>
        public LogMessageEventArgs(LogTypeEnum aLogType, string aMessage) : this(aLogType, aMessage, null)
        {
        }

        public LogMessageEventArgs(LogTypeEnum aLogType, string aMessage, Exception aException)
        {
            LogType = aLogType;
            Message = aMessage;
            Exception = aException;
        }
    }

    public delegate void LogMessageEventHandler(object sender, LogMessageEventArgs e);
}
