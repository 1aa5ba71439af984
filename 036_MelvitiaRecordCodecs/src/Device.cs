using Melvitia.Types;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Přístroj záznamu
    /// </summary>
    public class Device
    {
        public int Id { get; set; }

        public int SerialNumber { get; set; }

        // Druh přístroje z konfigurace
        public int Kind { get; set; }

        // Druh přístroje, jak ho ukládá databáze
        public int KindActual { get { return Kind; } }

        public string ModelName { get; set; }

        public string Description { get; set; }

        public byte ConfigNumber { get; set; }

        public DevType Type { get; set; }
    }
}
