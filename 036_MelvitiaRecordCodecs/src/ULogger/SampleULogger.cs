/*
 * Empty abstract base for ULogger samples, deriving from SampleNewSeries.
 */
namespace Melvitia.RecordCodecs.ULogger
{
  public abstract class SampleULogger : SampleNewSeries
  {
  }
}
