namespace Melvitia.ObtaZa
{
    /// <summary>
    /// Data type of a virtual channel, as the database numbers it. The storers of the device families
    /// name the same three types differently (real/integer/file, analog/binary/alarm).
    /// </summary>
    public enum GenericDataTypeEnum
    {
        Real = 1,
        Integer = 2,
        File = 3,
        Analog = Real,
        Binary = Integer,
        Alarm = File,
    }

    /// <summary>
    /// Where the values of a virtual channel come from.
    /// </summary>
    public enum DataOriginEnum
    {
        Measured = 1,
        Recorded = 2,
        MultilogDevice = 3,
    }

    /// <summary>
    /// Kind of a data source: a record file of a device family, or a Multilogger itself (DataLink online values).
    /// </summary>
    public enum SourceTypeEnum
    {
        MultiloggerFile = 1,
        RSLoggerFile = 2,
        ULoggerFile = 3,
        MultiLogger = 4,
    }

    /// <summary>
    /// Device family of a device row.
    /// </summary>
    internal enum DevFamilyEnum
    {
        Multilogger = 1,
        RSLogger = 2,
        ULogger = 3,
    }
}
