/*
 * Special sample whose only added data is the cause text copied from the codec sample, which is
 * also its cell text.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    public class InterruptSample : SpecialSample
    {
        public string Cause { get; set; }

        public InterruptSample(RecordCodecs.InterruptSample sample, Channel channelSettings)
            : base(sample, channelSettings)
        {
            Cause = sample.CauseText;
        }

        public override string ToString()
        {
            return Cause;
        }
    }
}
