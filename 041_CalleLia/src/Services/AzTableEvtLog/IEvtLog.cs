/*
 * Event log contract: LogRequested reports whether a log type is wanted, and LogErrorAsync takes
 * an optional class, method and exception.
 */
using System;
using System.Threading.Tasks;

namespace CalleLia.Services.AzTableEvtLog
{
    public interface IEvtLog
    {
        bool LogRequested(LogTypeEnum logType);

        Task LogAsync(LogTypeEnum logType, string description);

        Task LogErrorAsync(string msg, string className = null, string methodName = null, Exception bugExc = null);
    }
}
