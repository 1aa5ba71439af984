using System;

namespace Melvitia.Configuration.Types.ULogger
{
    public enum RecordTypeULoggerEnum
    {
        continuous,
        onAlarmOnly,
    }

    public enum CO2MeasurementIntervalEnum
    {
        min2,
        min10,
    }

    public enum MeasurementRefreshIntervalEnum
    {
        sec1,
        sec10,
        min1,
        // 15 s, which the energy page of another device generation offers (number a placeholder).
        E15s,
    }

    public enum RS232ModemCommSpeedEnum
    {
        bd300,
        bd600,
        bd1200,
        bd2400,
        bd4800,
        bd9600,
        bd14400,
        bd19200,
        bd28800,
        bd38400,
        bd57600,
        bd115200,
    }

    /// <summary>
    /// Symbols the device screen shows for the two states of a binary channel.
    /// </summary>
    public enum BinarSymbolEnum
    {
        narrow,
        onOff,
        offOn,
        openClos,
        closOpen,
        zeroOne,
        oneZero,
        lowHigh,
        highLow,
    }

    /// <summary>
    /// Screen line a channel is shown on, as the device stores it.
    /// </summary>
    public enum ChannelScreenLine
    {
    }

    /// <summary>
    /// What a device screen line shows, as the device stores it.
    /// </summary>
    public enum ScreenLineMode
    {
    }

    [Flags]
    public enum WeekDaysEnum : byte
    {
        None = 0,
        Monday = 0x01,
        Tuesday = 0x02,
        Wednesday = 0x04,
        Thursday = 0x08,
        Friday = 0x10,
        Saturday = 0x20,
        Sunday = 0x40,
    }

    /// <summary>
    /// Logging of the modem communication into the special service records.
    /// </summary>
    public enum SpecialServiceRecordsCommLogEnum
    {
        off,
    }

    /// <summary>
    /// What the SMS sender alias is made from.
    /// </summary>
    public enum SMSAliasModeEnum
    {
        MSISDN,
    }

    public enum ThermocoupleTypeEnum
    {
        TypeT,
    }
}
