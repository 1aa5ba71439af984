/*
 * Wraps a codec analog channel as a grid column, copying its quantity name, unit, decimal count
 * and averaging flag at construction, and builds header text from the description, quantity name
 * and unit.
 */
using Melvitia.Record.RecordDataTypes.Resources;
using Melvitia.RecordCodecs;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    public class AnalogChannel : Channel
    {
        public string QuantityName { get; set; }

        public string QuantityUnit { get; set; }

        public byte QuantityDecs { get; set; }

        public bool IsAverageValue { get; set; }

        public AnalogChannel(RecordCodecs.AnalogChannel channel) : base(channel)
        {
            QuantityName = channel.QuantityName;
            QuantityUnit = channel.QuantityUnit;
            QuantityDecs = channel.QuantityDecs;
            IsAverageValue = channel.IsAverage;
        }

        public override string ToString()
        {
            // Averaged channels get a localized suffix from StrLocal after the base text;
            // ToStringIgnoreIsAverage gives the text without it.
            string ret = ToStringIgnoreIsAverage();

            if (IsAverageValue == true)
            {
                ret += " " + StrLocal.FixRecDtaTypesModelMinMax;
            }

            return ret;
        }

        public string ToStringIgnoreIsAverage()
        {
            return Description + " " + QuantityName + " " + QuantityUnit;
        }
    }
}
