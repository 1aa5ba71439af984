/*
 * Abstract ULogger sample that overrides Alarm1State and Alarm2State as plain settable
 * auto-properties.
 */
namespace Melvitia.RecordCodecs.ULogger
{
  public abstract class SampleWithAlarmsULogger : SampleULogger, ISampleWithAlarmsNewSeries, Common.IInterruptAndTwoAlarmsSample
  {
    public override bool Alarm1State { get; set; }
    public override bool Alarm2State { get; set; }
  }
}
