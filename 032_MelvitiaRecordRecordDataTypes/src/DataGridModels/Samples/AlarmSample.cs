using Melvitia.RecordCodecs.Multilogger;
using Melvitia.RecordCodecs.ULogger;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    /// <summary>
    /// Contains sample data for an alarm sample residing on a given channel
    /// </summary>
    public class AlarmSample : Sample
    {
        public bool ExternalPowerLost { get; set; }
        public bool MeasurementError { get; set; }
        public bool ConfigurationError { get; set; }
        public bool SelfTestError { get; set; }
        public bool RTCError { get; set; }
        public bool MemoryLimitReached { get; set; }
        public bool AlarmOutputActive { get; set; }
        public bool AudioAlarmActive { get; set; }
        public bool EnableSignalActive { get; set; }
        public bool SystemError { get { return ExternalPowerLost || MeasurementError || ConfigurationError || SelfTestError;} }
        
        public string ActionText { get; set; }      

        /// <summary>
        /// Creates a new instance of the <see cref="AlarmSample"/> class to contain an alarm sample's data
        /// </summary>
        /// <param name="sample">The communcation codec sample to create the wrapper off of</param>
        public AlarmSample(AlarmSampleMultilogger sample, AlarmChannel channelSettings)
            : base(sample, channelSettings)
        {
            ExternalPowerLost = sample.ExternalPowerLost;
            MeasurementError = sample.MeasurementError;
            ConfigurationError = sample.ConfigurationError;
            SelfTestError = sample.SelfTestError;
            RTCError = sample.RtcError;
            MemoryLimitReached = sample.MemoryLimitReached;
            AlarmOutputActive = sample.AlarmOutputActive;
            AudioAlarmActive = sample.AudioAlarmActive;
            EnableSignalActive = sample.EnableSignalActive;
            ActionText = ConvertData.ConvertAlarmActionsToString(sample.AlarmAction);            
        }
        /// <summary>
        /// Creates a new instance of the <see cref="AlarmSample"/> class to contain an alarm sample's data
        /// </summary>
        /// <param name="sample">The communcation codec sample to create the wrapper off of</param>
        public AlarmSample(AlarmSampleULogger sample, AlarmChannel channelSettings)
            : base(sample, channelSettings)
        {
            ExternalPowerLost = sample.ExternalPowerError;
            MeasurementError = sample.MeasurementError;
            ConfigurationError = sample.ConfigurationError;
            SelfTestError = false;
            RTCError = sample.EmptyBattery;
            MemoryLimitReached = sample.MemoryLimitExceeded;
            AlarmOutputActive = sample.OutRS232SignalActive;
            AudioAlarmActive = sample.AcousticAlarmActive;
            EnableSignalActive = false;
            ActionText = ConvertData.ConvertAlarmActionsToString(sample.AlarmAction);            
        }
    }
}
