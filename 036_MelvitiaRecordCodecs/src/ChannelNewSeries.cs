/*
 * Base for new-series channels, adding a settable IChannel configuration reference.
 */
using Melvitia.Configuration.Types;

namespace Melvitia.RecordCodecs
{
  public abstract class ChannelNewSeries : Channel
  {
    public IChannel ConfigChannel { get; set; }
  }
}
