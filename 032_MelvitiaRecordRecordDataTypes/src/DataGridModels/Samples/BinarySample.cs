/*
 * Binary value cell holding one boolean state, built either from a codec sample or by copying
 * another grid binary sample onto new channel settings; its text is the channel's high title when
 * the state is true and the low title otherwise.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    public class BinarySample : SampleWithAlarms
    {
        public bool State { get; set; }

        public BinarySample(RecordCodecs.BinarySample sample, BinaryChannel channelSettings)
            : base(sample, channelSettings)
        {
            State = sample.State;
        }

        public BinarySample(BinarySample sample, BinaryChannel channelSettings)
            : base(sample, channelSettings)
        {
            State = sample.State;
        }

        public override string ToString()
        {
            // Both constructors store a BinaryChannel in ChannelSettings, which is what this cast
            // relies on.
            BinaryChannel binaryChannel = ChannelSettings as BinaryChannel;
            if (State == true)
                return binaryChannel.StateHTitle;
            else
                return binaryChannel.StateLTitle;
        }
    }
}
