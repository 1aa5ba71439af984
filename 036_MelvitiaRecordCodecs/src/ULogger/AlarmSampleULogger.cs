/*
 * ULogger alarm sample: twelve system-state flags, the two alarm words and the AlarmAction that
 * produced it, exposed through the ULogger protocol interface and IAlarmSampleNewSeries.
 */
using System.Linq;
using ULoggerProtocol = Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.ULoggerProtocol;

namespace Melvitia.RecordCodecs.ULogger
{
  public class AlarmSampleULogger : SampleULogger, ULoggerProtocol.IAlarmSampleULogger, IAlarmSampleNewSeries<AlarmActions>
  {
    public bool ExternalPowerError { get; set; }
    public bool MeasurementError { get; set; }
    public bool ConfigurationError { get; set; }
    public bool MemoryLimitExceeded { get; set; }
    public bool MemoryFull { get; set; }
    public bool LowBattery { get; set; }
    public bool EmptyBattery { get; set; }
    public bool ExternalPowerPresent { get; set; }
    public bool OutRS232SignalActive { get; set; }
    public bool RecordingActive { get; set; }
    public bool OpticalAlarmActive { get; set; }
    public bool AcousticAlarmActive { get; set; }

    #region Information from committee

    /// <summary>
    /// Raw alarm words; EqualsSystemStates does not compare them.
    /// </summary>
    public ushort Alarm1States { get; set; }

    public ushort Alarm2States { get; set; }

    #endregion

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Alarm; }
    }

    /// <summary>
    /// The event that produced the sample; also left out of EqualsSystemStates.
    /// </summary>
    public AlarmActions AlarmAction { get; set; }

    /// <summary>
    /// Compares only the twelve system-state flags; alarm words, action, time and channel are
    /// ignored, so samples from different events can compare equal. An argument that is not an
    /// AlarmSampleULogger, null included, gives false.
    /// </summary>
    public bool EqualsSystemStates(IAlarmSampleNewSeries<AlarmActions> sample)
    {
      if (sample is AlarmSampleULogger)
      {
        AlarmSampleULogger temp = sample as AlarmSampleULogger;
        return this.ExternalPowerError == temp.ExternalPowerError &&
         this.MeasurementError == temp.MeasurementError &&
         this.ConfigurationError == temp.ConfigurationError &&
         this.MemoryLimitExceeded == temp.MemoryLimitExceeded &&
         this.MemoryFull == temp.MemoryFull &&
         this.LowBattery == temp.LowBattery &&
         this.EmptyBattery == temp.EmptyBattery &&
         this.ExternalPowerPresent == temp.ExternalPowerPresent &&
         this.OutRS232SignalActive == temp.OutRS232SignalActive &&
         this.RecordingActive == temp.RecordingActive &&
         this.OpticalAlarmActive == temp.OpticalAlarmActive &&
         this.AcousticAlarmActive == temp.AcousticAlarmActive;
      }
      else
      {
        return false;
      }
    }
  }
}
