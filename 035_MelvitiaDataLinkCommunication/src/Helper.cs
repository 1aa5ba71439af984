using System.Net;
using System.Net.Sockets;

namespace Melvitia.DataLinkCommunication
{
	/// <summary>
	/// Helper methods
	/// </summary>
	public static class Helper
	{
		public static string RemoteClientInfo(TcpClient client)
		{
			return IpEndpointInfo((IPEndPoint)client.Client.RemoteEndPoint);
		}

		public static string ListenerInfo(TcpListener listener)
		{
			return IpEndpointInfo((IPEndPoint)listener.LocalEndpoint);
		}

		public static string IpEndpointInfo(IPEndPoint ipEndpoint)
		{
			return string.Format("{0}:{1}", ipEndpoint.Address, ipEndpoint.Port);
		}

		/// <summary>
		/// Avoid underflow and multiple results
		/// </summary>		
		public static int GetElapsedTime(int currentTickCount, int startTickCount)
		{
			int elapsedTime = unchecked(currentTickCount - startTickCount);
			// underflow problem:
			if (elapsedTime < 0)
				return int.MaxValue;
			return elapsedTime;
		}

		/// <summary>
		/// Check to see if the connection is still connected, and return that answer
		/// </summary>
		/// <returns>Answer to the above specified question</returns>
		public static bool IsTcpClientConnected(TcpClient _tcpClient)
		{
			try
			{
				if ((_tcpClient != null) && (_tcpClient.Client != null) && (_tcpClient.Client.Connected))
				{
					if (_tcpClient.Client.Poll(0, SelectMode.SelectRead))
					{
						byte[] _checkConn = new byte[1];
						if (_tcpClient.Client.Receive(_checkConn, SocketFlags.Peek) == 0)
						{
							return false;
						}

						return true;    //  This line is hit when there IS something to be read. (so 0 doesn't always mean a DC!)
					}
					return true;
				}
				return false;
			}
			catch
			{
				// logging is not needed...
				return false;
			}
		}
	}
}
