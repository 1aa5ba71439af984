/*
 * Wraps a codec binary channel as a grid column, copying its signal name and the titles for the
 * low and high states; BinarySample shows those titles as its cell text.
 */
using Melvitia.RecordCodecs;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    public class BinaryChannel : Channel
    {
        public string SignalName { get; set; }

        public string StateLTitle { get; set; }

        public string StateHTitle { get; set; }

        public BinaryChannel(RecordCodecs.BinaryChannel channel) : base(channel)
        {
            SignalName = channel.SignalName;
            StateLTitle = channel.StateLTitle;
            StateHTitle = channel.StateHTitle;
        }

        public override string ToString()
        {
            return Description + " " + SignalName;
        }
    }
}
