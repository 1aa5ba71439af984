namespace Melvitia.RecordCodecs.RSLogger
{
  /// <summary>
  /// třída popisující jednotlivá zařízení v databázi řady RS
  /// </summary>
  public class DeviceRSLogger : Device
  {
    public DeviceRSLogger()
      : base()
    {
    }
  }
}
