/*
 * Numbers MultiLogger configuration pages one to nineteen, grouped by name prefix into general,
 * advanced, record, inputs, alarm, ethernet and security pages.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    public enum ConfigPageMultiloggerIDs
    {
        /// <summary>
        /// Zero holds unknown, so an unassigned enum field maps to no page.
        /// </summary>
        unknown = 0,
        generalInformation = 1,
        generalPreferences = 2,
        generalDateTime = 3,
        advancedGeneral = 4,
        advancedPeripherals = 5,
        recordGeneral = 6,
        inputs = 7,
        alarmSignalization = 8,
        alarmPreferences = 9,
        alarmMute = 10,
        alarmMemoryOccupation = 11,
        alarmSystemFailure = 12,
        ethernetGeneral = 13,
        ethernetEmailGeneral = 14,
        ethernetEmailRecipients = 15,
        ethernetEmailPreferences = 16,
        ethernetDataLink = 17,
        ethernetMoreServices = 18,
        securityGeneral = 19,
    }
}
