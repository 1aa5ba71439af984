/*
 * RSLogger configuration pages numbered one to nine, with unknown at zero.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    public enum ConfigPageRSLoggerIDs
    {
        unknown = 0,
        general = 1,
        /// <summary>
        /// The @ only escapes the name; the member is record.
        /// </summary>
        @record = 2,
        channels = 3,
        displayAndSignalization = 4,
        deviceStart = 5,
        energy = 6,
        datetime = 7,
        security = 8,
        summary = 9
    }
}
