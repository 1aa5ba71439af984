/*
 * Empty abstract base for ULogger channels, deriving from ChannelNewSeries.
 */
namespace Melvitia.RecordCodecs.ULogger
{
    public abstract class ChannelULogger : ChannelNewSeries
    {
    }
}
