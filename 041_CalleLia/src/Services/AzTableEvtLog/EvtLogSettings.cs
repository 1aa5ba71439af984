/*
 * The switches read by EvtLogBase.LogRequested. Enabled gates every type, and each verbose flag
 * matters only while Enabled is true.
 */
namespace CalleLia.Services.AzTableEvtLog
{
    public class EvtLogSettings
    {
        public bool Enabled { get; set; }
        public bool InfoVerboseEnabled { get; set; }
        public bool WarningVerboseEnabled { get; set; }
        public bool ErrorVerboseEnabled { get; set; }
        public bool DebugVerboseEnabled { get; set; }
    }
}
