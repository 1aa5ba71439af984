namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Интерфейс для записи о бинарном канале
    /// </summary>
    public interface IBinaryChannelNewSeries
    {
        /// <summary>
        /// Имя входного сигнала
        /// </summary>
        string SignalName { get; set; }

        /// <summary>
        /// Описание состояния "0"
        /// </summary>
        string StateLTitle { get; set; }

        /// <summary>
        /// Описание состояния "1"
        /// </summary>
        string StateHTitle { get; set; }


    }
}
