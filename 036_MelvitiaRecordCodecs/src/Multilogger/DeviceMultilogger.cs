/*
 * Multilogger device record that adds only a parameterless constructor to DeviceNewSeries.
 */
using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.Multilogger
{
    public class DeviceMultilogger : DeviceNewSeries
    {
        public DeviceMultilogger() { }
    }
}
