/*
 * SgxSensor configuration page numbers: unknown, general information and channels.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor
{
    public enum ConfigPageSgxSensorIDs
    {
        unknown = 0,
        generalInformation = 1,
        channels = 2
    }
}
