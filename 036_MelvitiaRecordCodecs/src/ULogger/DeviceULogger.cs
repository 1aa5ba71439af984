namespace Melvitia.RecordCodecs.ULogger
{
  /// <summary>
  /// třída popisující jednotlivá zařízení v databázi
  /// </summary>
  public class DeviceULogger : DeviceNewSeries
  {
    public DeviceULogger()
      : base()
    {
    }
  }
}
