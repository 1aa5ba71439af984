/*
 * Holds two 16-bit alarm masks for a multilogger report record, one bit per channel, and answers
 * single-channel queries against each mask.
 */
namespace Melvitia.ReportUtils.ReportRecordData.Multilogger
{
    public class ReportRecordAlarmStates
    {
        public ushort Alarm1States { get; private set; }
        public ushort Alarm2States { get; private set; }

        public ReportRecordAlarmStates(ushort alarm1States, ushort alarm2States)
        {
            Alarm1States = alarm1States;
            Alarm2States = alarm2States;
        }

        /// <summary>
        /// Channel is 1-based: channel 3 tests bit 2, so a mask of 5 gives true, while channel 17
        /// tests bit 16, beyond the 16-bit mask, and gives false.
        /// </summary>
        public bool Alarm1Active(int channel)
        {
            return (Alarm1States & (1 << (channel-1))) != 0;
        }

        public bool Alarm2Active(int channel)
        {
            return (Alarm2States & (1 << (channel-1))) != 0;
        }
    }
}
