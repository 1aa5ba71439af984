namespace Melvitia.RecordCodecs.ULogger
{
  public abstract class SampleWithAlarmsULogger : SampleULogger, ISampleWithAlarmsNewSeries, Common.IInterruptAndTwoAlarmsSample
  {
    public bool Alarm1State { get; set; }
    public bool Alarm2State { get; set; }
  }
}
