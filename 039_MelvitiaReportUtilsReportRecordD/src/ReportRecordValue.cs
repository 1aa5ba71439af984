/*
 * Holds one report cell, pairing its display text with flags that mark alarm states, a first value
 * or an interruption.
 */
namespace Melvitia.ReportUtils.ReportRecordData.Multilogger
{
    /// <summary>
    /// The flag bits can be combined, so Alarm1Active | IsFirstValue is 5, and ZeroAllFlags means
    /// that no bit is set.
    /// </summary>
    [System.Flags]
    public enum ReportRecordValueFlags: byte
    {
        ZeroAllFlags = 0,
        Alarm1Active = (1 << 0),
        Alarm2Active = (1 << 1),
        IsFirstValue = (1 << 2),
        Interrupt = (1 << 3)
    }

    public class ReportRecordValue
    {
        public string Text { get; private set; }

        public ReportRecordValueFlags Flags { get; private set; }

        public ReportRecordValue(string text, ReportRecordValueFlags flags)
        {
            Text = text;
            Flags = flags;
        }

        /// <summary>
        /// Returns Text, so string formatting of a value shows only its text.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
