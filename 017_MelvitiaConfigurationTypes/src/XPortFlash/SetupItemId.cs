/*
 * Identifiers of the LAN adapter flash settings: 21 members valued 0 to 20 that key
 * SetupItemInfoTable and the setting values; where each setting lies comes from its SetupItemInfo.
 */
namespace Melvitia.Configuration.Types.XPortFlash
{
    /// <summary>
    /// Settings kept in the LAN adapter's flash memory.
    /// </summary>
    public enum SetupItemId
    {
        DEVICE_CONFIGURATION,
        DEVICE_IP,
        DEVICE_TITLE,
        EMAIL_RECIPIENT_1,
        EMAIL_RECIPIENT_2,
        EMAIL_RECIPIENT_3,
        EMAIL_RECIPIENT_4,
        FIRMWARE_VERSION,
        GATE_IP,
        MASK_BITS,
        READING_INTERVAL,
        SERIAL_NUMBER,
        SETUP_PASSWORD,
        SMTP_IP,
        TRAP_IP_1,
        TRAP_IP_2,
        TRAP_IP_3,
        SNMP_READ_PASSWORD,
        EMAIL_SENDER,
        SMTP_ENABLED,
        SNMP_ENABLED,
    }
}
