/*
 * Empty abstract base for samples of the new logger series.
 */
namespace Melvitia.RecordCodecs
{
  public abstract class SampleNewSeries : Sample
  {
  }
}
