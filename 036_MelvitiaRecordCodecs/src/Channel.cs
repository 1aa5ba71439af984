using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Kanál záznamu
    /// </summary>
    public abstract class Channel : IChannel
    {
        public int Id { get; set; }

        public int DeviceId { get; set; }

        public int PhysicalNumber { get; set; }

        public string Description { get; set; }

        public abstract DataTypeEnum DataType { get; }
    }

    /// <summary>
    /// Datový kanál s analogovou hodnotou
    /// </summary>
    public class AnalogChannel : ChannelNewSeries
    {
        public string QuantityName { get; set; }

        public string QuantityUnit { get; set; }

        public byte QuantityDecs { get; set; }

        public bool IsAverageValue { get; set; }

        public bool IsAverage { get { return IsAverageValue; } }

        // Kanál vypočtený z jiných kanálů (RSLogger)
        public bool IsComputed { get; set; }

        public override DataTypeEnum DataType { get { return DataTypeEnum.Analog; } }
    }

    /// <summary>
    /// Datový kanál s binární hodnotou
    /// </summary>
    public class BinaryChannel : ChannelNewSeries
    {
        public string SignalName { get; set; }

        public string StateLTitle { get; set; }

        public string StateHTitle { get; set; }

        public override DataTypeEnum DataType { get { return DataTypeEnum.Binary; } }
    }

    /// <summary>
    /// Kanál událostí (přerušení záznamu)
    /// </summary>
    public class EventChannel : Channel
    {
        public override DataTypeEnum DataType { get { return DataTypeEnum.Alarm; } }
    }
}
