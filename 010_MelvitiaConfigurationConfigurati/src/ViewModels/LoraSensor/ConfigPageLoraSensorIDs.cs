/*
 * LoraSensor configuration page numbers: unknown, general information and channels.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor
{
    public enum ConfigPageLoraSensorIDs
    {
        unknown = 0,
        generalInformation = 1,
        channels = 2
    }
}
