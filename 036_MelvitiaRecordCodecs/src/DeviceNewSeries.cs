namespace Melvitia.RecordCodecs
{
  /// <summary>
  /// třída popisující jednotlivá zařízení v databázi
  /// </summary>
  public class DeviceNewSeries : Device
  {
    public DeviceNewSeries()
      : base()
    {
    }
  }
}
