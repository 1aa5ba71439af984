/*
 * Abstract channel base with three concrete kinds, each built only from a codec EventChannel and
 * adding nothing to the base Channel fields.
 */
using Melvitia.RecordCodecs;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    public abstract class SpecialChannel : Channel
    {
        /// <summary>
        /// Accepts any codec channel, while the subclasses narrow the argument to EventChannel.
        /// </summary>
        public SpecialChannel(RecordCodecs.Channel channel) : base(channel)
        {
        }
    }

    public class ULoggerSpecialChannel : SpecialChannel
    {
        public ULoggerSpecialChannel(EventChannel channel) : base(channel)
        {
        }
    }

    public class MultiloggerSpecialChannel : SpecialChannel
    {
        public MultiloggerSpecialChannel(EventChannel channel) : base(channel)
        {
        }
    }

    public class InterruptChannel : SpecialChannel
    {
        public InterruptChannel(EventChannel channel) : base(channel)
        {
        }
    }
}
