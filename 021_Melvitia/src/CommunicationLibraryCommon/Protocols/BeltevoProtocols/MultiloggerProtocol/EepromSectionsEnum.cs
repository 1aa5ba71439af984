using System;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    /// <summary>
    /// Sections of the Multilogger configuration memory, to choose what is read, decoded or
    /// written.
    /// </summary>
    [Flags]
    public enum EepromSectionsEnum
    {
        SerialNumber = 1 << 0,
        DeviceConfNumber = 1 << 1,
        NVParameters = 1 << 2,
        TimeSettings = 1 << 3,
        ExternalUnitProtection = 1 << 4,
        Sensor = 1 << 5,
        NumericalChannels = 1 << 6,
        BooleanChannels = 1 << 7,
        InputSetting = 1 << 8,
        DigitalBinaryInputSetting = 1 << 9,
        ChannelCompute = 1 << 10,
        FanProtection = 1 << 11,
        SensorVariant = 1 << 12,
        XPort = 1 << 13,
        EMail = 1 << 14,
        DeviceDescription = 1 << 15,
        CtsID = 1 << 16,
        ProductionModelCode = 1 << 17,
        RecFlBegin = 1 << 18,
        /// <summary>
        /// Every section.
        /// </summary>
        MULTILOGGER_EEPROM_ALL_XPORT = (1 << 19) - 1
    }
}
