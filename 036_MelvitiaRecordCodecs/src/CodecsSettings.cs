namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Hodnoty, podle kterých tabulky záznamu rozlišují přístroje a kanály
    /// </summary>
    public static class CodecsSettings
    {
        // Druh přístroje (Device.Kind); číslo druhu teploměru-vlhkoměru řady RS repozitář nikde neuvádí,
        // proto nese hodnotu, kterou žádný přístroj nemá
        public enum DeviceTypeID
        {
            Unknown = 0,
            RSLogger_Thermohygrometer = -1
        }

        // Fyzická čísla kanálů teploměru-vlhkoměru
        public enum ThermohygrometerMeasuringChannel
        {
            Sensor1 = 1,
            Sensor2 = 2,
            Sensor3 = 3
        }
    }
}
