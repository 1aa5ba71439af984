namespace Melvitia.Types
{
    /// <summary>
    /// RS-logger device kinds (the Kind of an RS-logger configuration). The counter logger's kind, 528, is the one
    /// the configuration and its native codec test; the repository names no other kind code, so the other
    /// members stand above the 16-bit kind range until their codes are known, and no device matches them.
    /// </summary>
    public enum RSLoggers
    {
        RSLOGGER_COUNTER = 528,
        DVA_U_20 = 0x10000,
        RSLOGGER_AIR_BINAR,
        RSLOGGER_CO_2_EE,
        RSLOGGER_CO_2_R,
        RSLOGGER_CO_2_T,
        RSLOGGER_DEW_POINT_LEGACY,
        RSLOGGER_DEW_POINT_R,
        RSLOGGER_DEW_POINT_RT,
        RSLOGGER_DEW_POINT_VC,
        RSLOGGER_TH_P,
        RSLOGGER_TH_P_C,
        RSLOGGER_TH_P_LEGACY,
        RSLOGGER_TH_P_T,
    }
}
