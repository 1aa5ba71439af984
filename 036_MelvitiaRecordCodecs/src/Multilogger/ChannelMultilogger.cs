/*
 * Empty abstract base for Multilogger channels, deriving from ChannelNewSeries.
 */
namespace Melvitia.RecordCodecs.Multilogger
{
    public abstract class ChannelMultilogger : ChannelNewSeries
    {
    }
}
