/*
 * A base for event logs that filters entries by type against EvtLogSettings. Accepted entries go
 * to the subclass's WriteLogAsync as a name-to-value dictionary. Public calls check LogRequested
 * before building any text. Error text combines the message, the class, the method and exception
 * details, optionally extended through the GetExcDebugDetail hook.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace CalleLia.Services.AzTableEvtLog
{
    public abstract class EvtLogBase : IEvtLog
    {
        private readonly EvtLogSettings settings;

        public EvtLogBase(EvtLogSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Enabled is a master switch, and while it is false nothing is logged. After it, Info,
        /// Warning and Error always pass, each verbose type needs its own flag, and any other value
        /// returns false.
        /// </summary>
        public bool LogRequested(LogTypeEnum logType)
        {
            if (settings.Enabled)
                switch (logType)
                {
                    case LogTypeEnum.Info:
                    case LogTypeEnum.Warning:
                    case LogTypeEnum.Error:
                        return true;

                    case LogTypeEnum.InfoVerbose:
                        return settings.InfoVerboseEnabled;
                    case LogTypeEnum.WarningVerbose:
                        return settings.WarningVerboseEnabled;
                    case LogTypeEnum.ErrorVerbose:
                        return settings.ErrorVerboseEnabled;
                    case LogTypeEnum.DebugVerbose:
                        return settings.DebugVerboseEnabled;
                    default: break;
                }

            return false;
        }

        public async Task LogAsync(LogTypeEnum logType, string description)
        {
            if (!LogRequested(logType))
                return;

            // Wraps the text as the single "Description" attribute. The private overload checks
            // LogRequested once more before writing.
            await LogAsync(logType, new Dictionary<string, Object> {
                { "Description", description }
            });
        }

        public async Task LogErrorAsync(string msg, string className = null, string methodName = null, Exception bugExc = null)
        {
            // Filtering before PrepareMsgAboutError means no message text is built for suppressed
            // errors.
            if (!LogRequested(LogTypeEnum.Error))
                return;

            await LogAsync(LogTypeEnum.Error, PrepareMsgAboutError(msg, className, methodName, bugExc));
        }

        /// <summary>
        /// An optional hook set by subclasses. When it is null only the exception message is
        /// logged, and an exception thrown inside it is swallowed.
        /// </summary>
        protected Func<Exception, string> GetExcDebugDetail { get; set; }

        private async Task LogAsync(LogTypeEnum logType, Dictionary<string, Object> attribs)
        {
            if (attribs == null)
                throw new ArgumentNullException(nameof(attribs));

            if (!LogRequested(logType))
                return;

            await WriteLogAsync(logType, attribs);
        }

        /// <summary>
        /// Stores one entry and is reached only after LogRequested has returned true.
        /// </summary>
        protected abstract Task WriteLogAsync(LogTypeEnum logType, Dictionary<string, Object> attribs);

        /// <summary>
        /// Writes the message, with null treated as empty, then a blank line. Next comes "Class: X
        /// $Method: Y" when either name is given, with "?" for the missing one, and then the
        /// exception lines. For example, ("Failed", "Repo", null) gives "Failed", an empty line,
        /// and "Class: Repo $Method: ?".
        /// </summary>
        private string PrepareMsgAboutError(string msg, string cClassName = null, string methodName = null, Exception bugExc = null)
        {
            var bld = new StringBuilder();

            bld.AppendLine(msg ?? "");
            bld.AppendLine();

            if ((cClassName != null) || (methodName != null))
            {
                bld.AppendLine(
                    "Class: " + (cClassName ?? "?") +
                    " $Method: " + (methodName ?? "?")
                );
            }

            if (bugExc != null)
            {
                bld.AppendLine("Exception message: " + bugExc.Message);

                // The exception message line is already appended, so it survives even if the hook
                // throws.
                try
                {
                    if (GetExcDebugDetail != null)
                        bld.AppendLine("Exception debug detail: " + GetExcDebugDetail(bugExc));
                }
                catch
                {/*do silently, MUST NOT affect the main flow*/}
            }

            return bld.ToString();
        }
    }
}
