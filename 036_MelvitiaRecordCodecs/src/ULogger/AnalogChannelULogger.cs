namespace Melvitia.RecordCodecs.ULogger
{
  /// <summary>
  /// Datový kanál s analogovou hodnotou
  /// </summary>
  public class AnalogChannelULogger : ChannelULogger, IAnalogChannelNewSeries
  {
    /// <summary>
    /// název veličiny
    /// </summary>
    public string QuantityName { get; set; }

    /// <summary>
    /// jednotky veličiny
    /// </summary>
    public string QuantityUnit { get; set; }

    /// <summary>
    /// počet desetinných míst
    /// </summary>
    public byte QuantityDecs { get; set; }

    public bool IsAverageValue { get; set; }

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Analog; }
    }

    public AnalogChannelULogger()
      : base()
    {

    }
  }
}
