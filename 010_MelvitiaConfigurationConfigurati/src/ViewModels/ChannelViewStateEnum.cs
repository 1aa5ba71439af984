/*
 * Collapsed, edit and two alarm states of a channel view.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public enum ChannelViewStateEnum
    {
        Collapsed = 0,
        Edit = 1,
        Alarm1 = 2,
        Alarm2 = 3,
    }
}
