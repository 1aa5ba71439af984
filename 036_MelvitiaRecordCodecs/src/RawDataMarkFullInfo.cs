using System;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Информация о полной метке
    /// </summary>
    public struct RawDataMarkFullInfo
    {
        /// <summary>
        /// Область
        /// </summary>
        public RawDataArea Area;

        /// <summary>
        /// Значение
        /// </summary>
        public UInt32 Value;
    }
}
