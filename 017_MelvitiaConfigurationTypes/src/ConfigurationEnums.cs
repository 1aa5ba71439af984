namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// How the alarm output (signal OUT) behaves when an alarm starts.
    /// </summary>
    public enum SignalOUTActivityTypeEnum
    {
        Deactivation,
        positive_ON,
        negative_OFF,
    }

    /// <summary>
    /// Language of the device's own texts.
    /// </summary>
    public enum TerminalLanguageEnum
    {
        english,
        czech,
    }

    public enum BatteryTypeEnum
    {
        alcaline,
        lithium,
        niMhRechargeable,
        liIon,
    }

    /// <summary>
    /// Which level of the external control signal switches the device on.
    /// </summary>
    public enum ExternalSignalPolarityEnum
    {
        logical0,
        logical1,
        switched_as_ON,
        unswitched_as_OFF,
    }

    /// <summary>
    /// Quantities computed from a temperature and a relative humidity channel.
    /// </summary>
    public enum ComputedQuantitiesEnum
    {
        dewPointTemperature,
        absoluteHumidity,
        specificHumidity,
        mixingRatio,
        specificEnthalpy,
        humidex,
    }

    /// <summary>
    /// How a message goes to its recipient.
    /// </summary>
    public enum MsgSendingType
    {
        eml,
        sms,
    }
}
