namespace Melvitia.RecordCodecs.RSLogger
{
    /// <summary>
    /// Registrační kanál
    /// </summary>
    public abstract class ChannelRSLogger : Channel
    {

    }
}
