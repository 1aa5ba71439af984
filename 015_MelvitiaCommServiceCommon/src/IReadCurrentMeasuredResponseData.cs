namespace Melvitia.CommService.Common
{
	/// <summary>
	/// The response of a read of a device's current measured data, which the online display shows.
	/// </summary>
	public interface IReadCurrentMeasuredResponseData
	{
	}
}
