namespace Melvitia.RecordCodecs.ULogger
{
  /// <summary>
  /// Datový kanál s binární hodnotou
  /// </summary>
  public class BinaryChannelULogger : ChannelULogger, IBinaryChannelNewSeries
  {
    /// <summary>
    /// Název dvoustavového signálu
    /// </summary>
    public string SignalName { get; set; }

    /// <summary>
    /// popis hodnoty 0
    /// </summary>
    public string StateLTitle { get; set; }

    /// <summary>
    /// popis hodnoty 1
    /// </summary>
    public string StateHTitle { get; set; }

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Binary; }
    }

    public BinaryChannelULogger()
      : base()
    {

    }
  }
}
