/*
 * RSLogger cable cross setting modes resist and length, at zero and one.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    public enum RSLoggerCableCrossSettingModeEnum
    {
        resist = 0,
        length = 1,
    }
}
