/*
 * Warning kinds; a series prefix (SIGFOX, ULOGGER, WIFISENSOR, MS) marks the serie a warning
 * belongs to.
 */
namespace CalleLia.Enums
{
    public enum WarningPerDeviceTypeEnum
    {
        SIGFOX_BATTERY,
        ERROR_ON_ANY_CHANNEL_COMPUTED_NO_ASTATE,
        IS_OFFLINE,
        CALIB_EXPIR,
        ULOGGER_BATTERY_LOW,
        ULOGGER_BATTER_CRITIC,
        ULOGGER_MEM_OCCUPANCY,
        ULOGGER_SYS_FAILURE,
        WIFISENSOR_SYS_FAILURE,
        MS_SYS_FAILURE
    }
}
