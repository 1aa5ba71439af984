using System;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Информация о части метки
    /// </summary>
    public struct RawDataMarkPartInfo
    {
        /// <summary>
        /// Область
        /// </summary>
        public RawDataArea Area;

        /// <summary>
        /// Значение
        /// </summary>
        public UInt16 Value;
    }
}
