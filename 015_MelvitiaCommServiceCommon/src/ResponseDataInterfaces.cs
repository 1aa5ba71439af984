namespace Melvitia.CommService.Common
{
	public interface IPingResponseData
	{
		int SerialNumber { get; }
		string DeviceDescription { get; }
	}

	public interface IReadConfResponseData
	{
		byte[] FwVerArr { get; }
		byte[] ConfData { get; }
		byte[] DeviceInfoData { get; }
	}

	public interface IRecordsResponseData
	{
		IReadConfResponseData ReadConfData { get; }
		byte[] Data { get; }
	}

	/// <summary>
	/// The response of an operation that a chained successor operation takes over.
	/// </summary>
	public interface IOpChainAncestorResponseData
	{
	}
}
