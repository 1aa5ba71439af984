namespace EvdaVan.ConvertUtils
{
    /// <summary>
    /// State of a measured value; Normal holds a real value, the other states carry a code in
    /// the value (DataError with 57, Undef with 5, ...).
    /// </summary>
    public enum FloatStateEnum
    {
        Normal,
        Undef,
        DataError,
        Reset,
        Stale,
        Missing,
        DeviceState
    }
}
