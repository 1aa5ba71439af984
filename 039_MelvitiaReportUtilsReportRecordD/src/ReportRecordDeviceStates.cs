/*
 * Wraps a 16-bit device-state mask and reads single bits from it.
 */
namespace Melvitia.ReportUtils.ReportRecordData.Multilogger
{
    public class ReportRecordDeviceStates
    {
        public ushort DeviceStates { get; private set; }

        public ReportRecordDeviceStates(ushort deviceStates)
        {
            DeviceStates = deviceStates;
        }
        
        /// <summary>
        /// Number is a 0-based bit index, unlike the 1-based alarm channels, so number 0 tests bit
        /// 0.
        /// </summary>
        public bool GetState(int number)
        {
            return (DeviceStates & (1 << (number))) != 0;
        }
    }
}
