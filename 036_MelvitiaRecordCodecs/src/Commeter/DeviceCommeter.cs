using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.Commeter
{
    /// <summary>
    /// Класс прибора-регистратора RSLogger
    /// </summary>
    public class DeviceCommeter : Device
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public DeviceCommeter(): base() { }
    }
}
