using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    /// <summary>
    /// Cell of a special (non-measuring) column, such as an interrupt
    /// </summary>
    public abstract class SpecialSample : Sample
    {
        protected SpecialSample(RecordCodecs.Sample sample, Channel channelSettings) : base(sample, channelSettings)
        {
        }
    }
}
