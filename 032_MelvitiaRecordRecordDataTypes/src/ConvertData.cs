/*
 * Maps codec channels and samples to the table's column and cell types by testing the runtime type
 * in turn. The first test that matches decides, so the order matters where one type derives from
 * another. CalculateNewSeriesDeviceData calls the channel method while building the header, and
 * the sample method for each cell.
 */
namespace Melvitia.Record.RecordDataTypes
{
    using Melvitia.RecordCodecs;
    using Melvitia.RecordCodecs.Multilogger;
    using Melvitia.RecordCodecs.ULogger;
    using Columns = Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
    using Samples = Melvitia.Record.RecordDataTypes.DataGridModels.Samples;

    /// <summary>
    /// Converts the record model of the codecs into the columns and cells of the record table.
    /// </summary>
    public static class ConvertData
    {
        /// <summary>
        /// Column for a record channel, or null for a channel the table does not show.
        /// </summary>
        public static Columns.Channel ConvertRecordChannelToGridChannel(Channel channel)
        {
            if (channel is AnalogChannel)
                return new Columns.AnalogChannel(channel as AnalogChannel);
            if (channel is BinaryChannel)
                return new Columns.BinaryChannel(channel as BinaryChannel);
            // The alarm channels of both device families become the same AlarmChannel column type,
            // so GetRecordHeader can merge them when their physical numbers match.
            if (channel is AlarmChannelMultilogger)
                return new Columns.AlarmChannel(channel as AlarmChannelMultilogger);
            if (channel is AlarmChannelULogger)
                return new Columns.AlarmChannel(channel as AlarmChannelULogger);
            if (channel is RecordCodecs.RSLogger.InterruptChannelRSLogger)
                return new Columns.InterruptChannelRSLogger(channel as RecordCodecs.RSLogger.InterruptChannelRSLogger);
            if (channel is RecordCodecs.Commeter.InterruptChannelCommeter)
                return new Columns.InterruptChannelCommeter(channel as RecordCodecs.Commeter.InterruptChannelCommeter);
            if (channel is EventChannel)
                return new Columns.InterruptChannel(channel as EventChannel);
            // With null, GetRecordHeader skips the channel, and its samples never appear in a row.
            return null;
        }

        /// <summary>
        /// Cell for a record sample shown in the given column.
        /// </summary>
        public static Samples.Sample ConvertRecordSampleToGridSample(Sample sample, Columns.Channel channel)
        {
            // The average test comes before the plain analog test. The column is cast with as, so
            // a column of another kind arrives as a null setting here instead of throwing.
            if (sample is AnalogAverageSample)
                return new Samples.AnalogAverageSample(sample as AnalogAverageSample, channel as Columns.AnalogChannel);
            if (sample is AnalogSample)
                return new Samples.AnalogSample(sample as AnalogSample, channel as Columns.AnalogChannel);
            if (sample is BinarySample)
                return new Samples.BinarySample(sample as BinarySample, channel as Columns.BinaryChannel);
            if (sample is AlarmSampleMultilogger)
                return new Samples.AlarmSample(sample as AlarmSampleMultilogger, channel as Columns.AlarmChannel);
            if (sample is AlarmSampleULogger)
                return new Samples.AlarmSample(sample as AlarmSampleULogger, channel as Columns.AlarmChannel);
            if (sample is InterruptSample)
                return new Samples.InterruptSample(sample as InterruptSample, channel);
            if (sample is RecordCodecs.RSLogger.InterruptSampleRSLogger)
                return new Samples.InterruptSampleRSLogger(sample as RecordCodecs.RSLogger.InterruptSampleRSLogger, channel);
            if (sample is RecordCodecs.Commeter.InterruptSampleCommeter)
                return new Samples.InterruptSampleRSLogger(sample as RecordCodecs.Commeter.InterruptSampleCommeter, channel);
            // Any other sample kind still gets a generic cell, so this method never returns null.
            return new Samples.Sample(sample, channel);
        }

        /// <summary>
        /// Text of the operator's or device's action on an alarm sample; none gives an empty text.
        /// </summary>
        public static string ConvertAlarmActionsToString(AlarmActions action)
        {
            // Any value other than None shows its enum name as ToString gives it.
            return action == AlarmActions.None ? string.Empty : action.ToString();
        }
    }
}
