/*
 * Abstract base for RS-series samples, adding an ErrorRTC flag to Sample.
 */
namespace Melvitia.RecordCodecs.RSLogger
{
  public abstract class SampleRSLogger : Sample
  {
    public bool ErrorRTC { get; set; }
  }
}
