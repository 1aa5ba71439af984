/*
 * Declares the twelve alarm flags of a ULogger sample and the AState bit that carries each;
 * properties and enum members share their names one to one.
 */
namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.ULoggerProtocol
{
    /// <summary>
    /// Alarm flags of one ULogger sample
    /// </summary>
    public interface IAlarmSampleULogger
    {
        bool ExternalPowerError { get; set; }

        bool MeasurementError { get; set; }

        bool ConfigurationError { get; set; }

        bool MemoryLimitExceeded { get; set; }

        bool MemoryFull { get; set; }

        bool LowBattery { get; set; }

        bool EmptyBattery { get; set; }

        bool ExternalPowerPresent { get; set; }

        bool OutRS232SignalActive { get; set; }

        bool RecordingActive { get; set; }

        bool OpticalAlarmActive { get; set; }

        bool AcousticAlarmActive { get; set; }
    }

    /// <summary>
    /// Bit positions in ULogger AState word; the alarm bits are 4 to 15 (mask 0xFFF0)
    /// </summary>
    public enum AStateBitsULoggerEnum
    {
        /// <summary>
        /// Bits 0 to 3 carry no alarm. Example: the word 0x2010 sets bits 4 and 13, that is
        /// ExternalPowerError and RecordingActive.
        /// </summary>
        ExternalPowerError = 4,

        MeasurementError = 5,

        ConfigurationError = 6,

        MemoryLimitExceeded = 7,

        MemoryFull = 8,

        LowBattery = 9,

        EmptyBattery = 10,

        ExternalPowerPresent = 11,

        OutRS232SignalActive = 12,

        RecordingActive = 13,

        OpticalAlarmActive = 14,

        AcousticAlarmActive = 15
    }
}
