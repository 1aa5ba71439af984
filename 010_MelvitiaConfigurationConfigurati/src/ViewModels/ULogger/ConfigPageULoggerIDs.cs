/*
 * Numbers ULogger configuration pages one to eighteen, with unknown at zero, grouped by name
 * prefix into general, record, channels, alarm, modem and security.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    public enum ConfigPageULoggerIDs
    {
        unknown = 0,
        generalInformation = 1,
        generalPreferences = 2,
        generalDateTime = 3,
        generalAdvancedLCD = 4,
        generalAdvancedMiscellaneous = 5,
        /// <summary>
        /// The @ only escapes the name; the member is record.
        /// </summary>
        @record = 6,
        channels = 7,
        alarmPreferences = 8,
        alarmMuteOfSignaling = 9,
        alarmMemoryOccupancy = 10,
        alarmSystemFailure = 11,
        modemGeneral = 12,
        modemSMSGeneral = 13,
        modemSMSRecipients = 14,
        modemSMSKeepAlive = 15,
        modemGprsGeneral = 16,
        modemGprsSending = 17,
        security = 18,
    }
}
