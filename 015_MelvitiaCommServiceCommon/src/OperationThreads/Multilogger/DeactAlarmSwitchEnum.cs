/*
 * Enumerates two int-backed alarm switch deactivation options: Mute (0) and EraseAlarmsMem (1).
 */
namespace Melvitia.CommService.Common.OperationThreads.Multilogger
{
    public enum DeactAlarmSwitchEnum : int
    { 
        Mute=0,
        EraseAlarmsMem=1
    }
}
