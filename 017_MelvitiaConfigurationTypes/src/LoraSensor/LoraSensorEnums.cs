namespace Melvitia.Configuration.Types.LoraSensor
{
    /// <summary>
    /// What a LoraSensor channel measures.
    /// </summary>
    public enum LoraSensorChannelTypeEnum
    {
        // The repo gives no device codes for these types; the values are plain sequential ones.
        TemperatureCable,
        RHCommon,
        RHMonofunction,
        Dewpoint,
        CO2,
        CO2AlchemistChannel13,
        PressureCommon,
        AmbientPress,
        AbsolPress,
    }
}
