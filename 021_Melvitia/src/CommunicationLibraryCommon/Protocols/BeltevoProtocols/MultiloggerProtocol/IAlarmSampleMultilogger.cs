namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    /// <summary>
    /// Alarm flags of one Multilogger sample
    /// </summary>
    public interface IAlarmSampleMultilogger
    {
        bool ExternalPowerLost { get; set; }

        bool MeasurementError { get; set; }

        bool ConfigurationError { get; set; }

        bool SelfTestError { get; set; }

        bool MemoryLimitReached { get; set; }

        bool AlarmOutputActive { get; set; }

        bool AudioAlarmActive { get; set; }

        bool EnableSignalActive { get; set; }

        bool RtcError { get; set; }
    }

    /// <summary>
    /// Bit positions in Multilogger AState word; the alarm bits are 5 and 8 to 15 (mask 0xFF20)
    /// </summary>
    public enum AStateBitsMultiloggerEnum
    {
        ERR_BATT_CRIT = 0,

        DataFlashCleared = 1,

        RtcError = 5,

        ExternalPowerSupplyAbsent = 8,

        MeasErrorOnAnyChannel = 9,

        ConfError = 10,

        SelfTestError = 11,

        MemoryLimitExceeded = 12,

        AlarmOutActive = 13,

        InternalAccousticActive = 14,

        EnableSignalActive = 15
    }
}
