namespace Melvitia.RecordCodecs
{
  /// <summary>
  /// třída popisující jednotlivá zařízení v databázi
  /// </summary>
  public class DeviceNewSeries : Device
  {
    public byte ConfigNumber { get; set; }

    public DeviceNewSeries()
      : base()
    {
    }
  }
}
