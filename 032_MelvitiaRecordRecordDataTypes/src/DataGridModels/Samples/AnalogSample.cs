/*
 * Cells of analog columns: AnalogSample holds one value, and AnalogAverageSample adds the
 * interval's minimum and maximum. Both turn values into text through FloatAndStateToString, using
 * the column's QuantityDecs for display or the caller's count in ValueToString and the min and max
 * helpers.
 */
using System;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.Resources;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    public class AnalogSample : SampleWithAlarms
    {
        public Melvitia.Types.FloatAndState Value { get; set; }

        public AnalogSample(RecordCodecs.AnalogSample sample, AnalogChannel channelSettings) : base(sample, channelSettings)
        {
            Value = sample.Value;
        }

        public AnalogSample(AnalogSample sample, AnalogChannel channelSettings) : base(sample, channelSettings)
        {
            Value = sample.Value;
        }

        // Text hodnoty s daným počtem desetinných míst (CSV)
        public string ValueToString(int decimals)
        {
            return FloatAndStateToString(Value, decimals);
        }

        public override string ToString()
        {
            // ChannelSettings must be an AnalogChannel here, and its QuantityDecs sets the
            // decimals.
            return FloatAndStateToString(Value, (ChannelSettings as AnalogChannel).QuantityDecs);
        }

        protected static string FloatAndStateToString(Melvitia.Types.FloatAndState value, int decimals)
        {
            if (value == null)
            {
                return StrLocal.FixRecDtaTypesValueNA;
            }
            // A DataError whose value is 57 shows the same not-available text as a missing value,
            // so this test must come before the general DataError branch.
            if ((value.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError) && (value.Value == 57f))
            {
                return StrLocal.FixRecDtaTypesValueNA;
            }
            if (value.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError)
            {
                // Other errors show the error text and the value cut to a whole number; for
                // example, 12.0 gives the text followed by " 12".
                return StrLocal.FixRecDtaTypesModelError + " " + (UInt32)value.Value;
            }
            // The width of 6 right-aligns the number and pads short values with leading spaces;
            // the current culture picks the decimal separator.
            return string.Format("{0,6:" + EvdaVan.ConvertUtils.Numerics.GetDecimalsAsString((byte)decimals) + "}", value.Value);
        }
    }

    public class AnalogAverageSample : AnalogSample
    {
        public Melvitia.Types.FloatAndState ValueMin { get; set; }

        public Melvitia.Types.FloatAndState ValueMax { get; set; }

        public AnalogAverageSample(RecordCodecs.AnalogAverageSample sample, AnalogChannel channelSettings) : base(sample, channelSettings)
        {
            ValueMin = sample.ValueMin;
            ValueMax = sample.ValueMax;
        }

        public string MinValueToString(int decimals)
        {
            return FloatAndStateToString(ValueMin, decimals);
        }

        public string MaxValueToString(int decimals)
        {
            return FloatAndStateToString(ValueMax, decimals);
        }

        public override string ToString()
        {
            byte decimals = (ChannelSettings as AnalogChannel).QuantityDecs;
            // The minimum and maximum use the same decimals as the average and follow it inside
            // the fixed delimiters.
            return base.ToString() + Constants.StrConst.FixValueMinMaxLeft + FloatAndStateToString(ValueMin, decimals) + Constants.StrConst.FixValueMinMaxMiddle + FloatAndStateToString(ValueMax, decimals) + Constants.StrConst.FixValueMinMaxRight;
        }
    }
}
