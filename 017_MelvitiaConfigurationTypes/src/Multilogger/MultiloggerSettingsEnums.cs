namespace Melvitia.Configuration.Types.Multilogger
{
    public enum AcousticSignalVolumeEnum
    {
        volumeLow,
        volumeHigh,
    }

    /// <summary>
    /// How an alarm signal is confirmed.
    /// </summary>
    public enum AlarmSignalConfirmationEnum
    {
        Direct,
        Mute,
    }

    public enum DataMemoryCapacityEnum
    {
        mb2,
    }

    /// <summary>
    /// Start mode of recording, as the device stores it.
    /// </summary>
    public enum RecordStartTimeModeEnum
    {
    }

    public enum RS232SpeedEnum
    {
        speed115200,
        speed230400,
    }

    /// <summary>
    /// Colours the state LED uses.
    /// </summary>
    public enum LEDOptionEnum
    {
        redOrange,
        redOrangeGreen,
    }

    /// <summary>
    /// Level of the binary input at which recording runs, when recording is controlled by it.
    /// </summary>
    public enum RecordBinarPolarityForControllingEnum
    {
        recordInHigh,
        recordInLow,
    }

    /// <summary>
    /// Input codes (DeviceInput.Input.DataValue) for what a connector supports.
    /// </summary>
    public enum ConnectorTypeSupportEnum : byte
    {
        BinIn = 48,
    }
}
