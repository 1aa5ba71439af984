using System.Net;

namespace Melvitia.DataLinkCommon
{
	/// <summary>
	/// Message passed between the DataLink threads.
	/// </summary>
	public abstract class Letter
	{
	}

	/// <summary>
	/// A device connected to the device server; programs reach it at ProgramServerEndpoint.
	/// </summary>
	public class DeviceConnectedLetter : Letter
	{
		public IPEndPoint ProgramServerEndpoint { get; set; }
		public IPEndPoint DeviceEndpoint { get; set; }
		public IPEndPoint DeviceServerEndpoint { get; set; }
		public string TunnelEndpointsInfo { get; set; }
	}

	/// <summary>
	/// The business with the device behind ProgramServerEndpoint ended; its tunnel can be closed.
	/// </summary>
	public class BusinessEndedLetter : Letter
	{
		public IPEndPoint ProgramServerEndpoint { get; set; }
	}

	/// <summary>
	/// Takes letters from other threads.
	/// </summary>
	public interface ILetterConsumer
	{
		void ConsumeLetter(Letter letter);
	}
}
