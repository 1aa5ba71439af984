/*
 * Log levels: Info, Warning and Error each have a Verbose twin, plus DebugVerbose.
 */
namespace CalleLia.Services.AzTableEvtLog
{
    public enum LogTypeEnum
    {
        Info,
        Warning,
        Error,
        InfoVerbose,
        WarningVerbose,
        ErrorVerbose,
        DebugVerbose
    }
}
