namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// A measuring channel of any device configuration.
    /// </summary>
    public interface IChannel
    {
        byte Number { get; }
    }
}
