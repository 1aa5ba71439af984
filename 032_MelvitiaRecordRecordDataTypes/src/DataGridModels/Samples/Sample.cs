/*
 * Cell tied to the channel column it belongs to, built from a codec sample or copied from another
 * grid sample; either way only the interrupt flag is copied, and the channel settings passed in
 * are used rather than the source's.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    public class Sample : Cell
    {
        public Channel ChannelSettings { get; set; }

        public Sample() { }

        public Sample(RecordCodecs.Sample sample, Channel channelSettings)
        {
            Interrupt = sample.Interrupt;

            ChannelSettings = channelSettings;
        }

        public Sample(Sample sample, Channel channelSettings)
        {
            Interrupt = sample.Interrupt;
            ChannelSettings = channelSettings;
        }

        public override string ToString()
        {
            // Plain samples show an empty string; subclasses override this with their value.
            return "";
        }
    }
}
