namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Typ dat kanálu a vzorku
    /// </summary>
    public enum DataTypeEnum
    {
        Analog,
        Binary,
        Alarm,
        File,
        String
    }
}
