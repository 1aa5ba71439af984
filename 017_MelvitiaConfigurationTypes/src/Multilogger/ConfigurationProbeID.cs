/*
 * Holds fixed identifiers that tell binary and counter probe types apart in logger configuration.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
    public static class ConfigurationProbeID
    {
        public const uint BINAR = 50;
        public const uint COUNTER = 51;
    }
}
