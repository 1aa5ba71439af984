/*
 * Names the display states of a channel view: collapsed, editing, or one of two alarms.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelsViewModel
{
    public enum ChannelViewStateEnum
    {
        Collapsed,
        Edit,
        Alarm1,
        Alarm2,
    }
}
