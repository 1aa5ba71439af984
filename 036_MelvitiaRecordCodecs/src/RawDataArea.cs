namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Информация об области сырого потока
    /// </summary>
    public struct RawDataArea
    {
        /// <summary>
        /// Смещение 
        /// </summary>
        public int Offset;

        /// <summary>
        /// Размер
        /// </summary>
        public int Size;
    }
}
