namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Configuration that the device numbers: the number changes each time a new configuration is written.
    /// </summary>
    public abstract class ConfigurationWithConfNumber : Configuration
    {
        public byte ConfNumber { get; set; }
    }
}
