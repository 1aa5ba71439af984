/*
 * Adds alarm presence and two alarm states to a sample. From a codec sample, the states are read
 * only when it reports alarms and are forced false otherwise, while the copy constructor takes all
 * three flags from the source as they are.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    public class SampleWithAlarms : Sample
    {
        public bool ExistAlarms { get; set; }

        public bool Alarm1State { get; set; }

        public bool Alarm2State { get; set; }

        /// <summary>
        /// The parameterless form marks alarms as present but sets both states false.
        /// </summary>
        public SampleWithAlarms()
        {
            ExistAlarms = true;
            Alarm1State = false;
            Alarm2State = false;
        }

        public SampleWithAlarms(RecordCodecs.Sample sample, Channel channelSettings) : base(sample, channelSettings)
        {
            ExistAlarms = sample.HasAlarms;

            // For example, a codec sample with HasAlarms false and Alarm1State true yields
            // ExistAlarms false and Alarm1State false.
            if (ExistAlarms == true)
            {
                Alarm1State = sample.Alarm1State;
                Alarm2State = sample.Alarm2State;
            }
            else
            {
                Alarm1State = false;
                Alarm2State = false;
            }
        }

        public SampleWithAlarms(SampleWithAlarms sample, Channel channelSettings) : base(sample, channelSettings)
        {
            ExistAlarms = sample.ExistAlarms;
            Alarm1State = sample.Alarm1State;
            Alarm2State = sample.Alarm2State;
        }
    }
}
