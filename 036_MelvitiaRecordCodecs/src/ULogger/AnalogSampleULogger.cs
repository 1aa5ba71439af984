/*
 * ULogger analog sample holding one FloatAndStateCommon value; its alarm states come from
 * SampleWithAlarmsULogger, and DataType is Analog.
 */
using Melvitia.Types;
using EvdaVan.ConvertUtils;

namespace Melvitia.RecordCodecs.ULogger
{
  /// <summary>
  /// Třída popisující jednotlivé vzorky z databáze
  /// </summary>
  public class AnalogSampleULogger : SampleWithAlarmsULogger, IAnalogSampleNewSeries
  {
    public FloatAndStateCommon Value { get; set; }

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Analog; }
    }

    public AnalogSampleULogger()
      : base()
    {

    }
  }
}
