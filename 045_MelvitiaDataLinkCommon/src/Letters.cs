using System.Net;
using Melvitia.Threading;

namespace Melvitia.DataLinkCommon
{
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
}
