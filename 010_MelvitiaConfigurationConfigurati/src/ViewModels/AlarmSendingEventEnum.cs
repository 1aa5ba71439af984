/*
 * Whether an alarm is sent on beginning or on expiration.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public enum AlarmSendingEventEnum
    {
        onBegining = 0,
        onExpiration = 1
    }
}
