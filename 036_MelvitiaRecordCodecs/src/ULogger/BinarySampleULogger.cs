/*
 * ULogger binary sample holding one State flag plus inherited alarm states; DataType is Binary.
 */
using EvdaVan.ConvertUtils;

namespace Melvitia.RecordCodecs.ULogger
{
  /// <summary>
  /// Třída popisující jednotlivé vzorky z databáze
  /// </summary>
  public class BinarySampleULogger : SampleWithAlarmsULogger, IBinarySampleNewSeries
  {
    public bool State { get; set; }

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Binary; }
    }

    public BinarySampleULogger()
      : base()
    {

    }
  }
}
