/*
 * Runs one accepted program client on its own thread and copies every byte it sends to the device
 * through DeviceConnection.SendToDevice; the device-to-program direction comes in on the device's
 * thread through SendToProgram. When idle it sleeps in 100 ms steps and runs a peek-based liveness
 * check only after the configured health-check delay, but it checks at once after a burst of data.
 * On exit it clears the device's program reference so that device bytes stop being sent here.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols;
using Melvitia.DataLinkCommon;
using Melvitia.ServiceUtils;
using Melvitia.Threading;

namespace Melvitia.DataLinkCommunication
{
	/// <summary>
	/// Connection to a program
	/// </summary>
	public class ProgramConnection : ThreadWrapper
	{
		private DeviceConnection deviceConnection;
		private TcpClient programClient;
		private string tunnelEndpointsInfo;

		public ProgramConnection(DeviceConnection deviceConnection, TcpClient programClient, string tunnelEndpointsInfo)
		{
			this.deviceConnection = deviceConnection;
			this.programClient = programClient;
			this.tunnelEndpointsInfo = tunnelEndpointsInfo;
		}

		/// <summary>
		/// Send content of the buf byte array as a data to the program.
		/// </summary>
		public bool SendToProgram(byte[] buf)
		{
			// A return of true means terminated and nothing sent; a socket error from Send goes to
			// DeviceConnection's thread and ends that device loop.
			if (Terminated)
				return true;
			programClient.Client.Send(buf);
			return false;
		}

		#region Thread code part
		protected override void Execute()
		{
			string thisInfoId = string.Format("ProgramConnection {0} <--> ({1})",
				Helper.RemoteClientInfo(programClient), tunnelEndpointsInfo);
			Thread.CurrentThread.Name = thisInfoId;

			CommLog.Append(LogTypeEnum.Extreme, string.Format("{0}: Starting thread...", thisInfoId));

			try
			{
				// This marks the last time the connection was active or checked; the idle delay is
				// measured from it.
				int lastRecallTime = Environment.TickCount;

				try
				{
					// After data has been forwarded, the next idle pass skips the sleep and runs
					// the liveness check straight away.
					bool mustCheck = false;

					while (!Terminated && programClient.Connected)
					{
						int availCount = programClient.Available;
						if (availCount > 0)
						{
							CommLog.Append(LogTypeEnum.Verbose,
								string.Format("{0}: Program --> {1} bytes", thisInfoId, availCount));

							byte[] buf = new byte[availCount];
							// The buffer is trimmed to the bytes actually received, which may be
							// fewer than Available reported.
							Array.Resize(ref buf, programClient.Client.Receive(buf));

							CommLog.AppendData(
								string.Format("{0}: Program --> {1} bytes DATA:", thisInfoId, availCount), buf);
							CommLog.AppendData(
								string.Format("{0}: Program --> {1} bytes DECODED:", thisInfoId, availCount), buf,
								COBSCodec.DecodePacket);

							try
							{
								// A true result means the device thread has ended, so this program
								// session ends too. A send exception is only logged, and those
								// bytes are lost.
								if (deviceConnection.SendToDevice(buf))
									break;
							}
							catch (Exception excptn)
							{
								CommLog.Append(LogTypeEnum.Debug,
									string.Format("{0}: Unable to send data using deviceConnection: {1}", thisInfoId,
									new Exceptions.ExcExplorer(excptn).FullDebug));
							}

							mustCheck = true;
						}
						else
						{
							// For example, with a 5000 ms delay and 3000 ms elapsed, 2000 ≥ 0, so
							// the thread sleeps; at 5001 ms it checks. If the tick count wraps,
							// GetElapsedTime returns int.MaxValue, which forces the check.
							if (mustCheck)
							{
								// try to read immediately
							}
							else
							{
								// perform health check only if connection is idle
								if (DataLinkConfig.Instance.ClientConnectionHealthCheckDelayInMs
									- Helper.GetElapsedTime(Environment.TickCount, lastRecallTime) >= 0)
								{
									Thread.Sleep(100);
									continue;
								}
							}

							lastRecallTime = Environment.TickCount;
							mustCheck = false;

							// HealthCheck required - Avoid aborted connection deadlock...
							if (Helper.IsTcpClientConnected(programClient) == false)
							{
								break;
							}
						}
					}
				}
				finally
				{
					// The reference is cleared on any exit, so DeviceConnection stops sending to a
					// finished connection.
					deviceConnection.ProgramConnection = null;
				}
			}
			catch (Exception excptn)
			{
				CommLog.Append(LogTypeEnum.Error,
					string.Format("{0}: Exception: {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
						UserMessageWithAllMessages));
				CommLog.Append(LogTypeEnum.Debug,
					string.Format("{0}: Exception: {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
						FullDebug));
			}
			finally
			{
				CommLog.Append(LogTypeEnum.Extreme, string.Format("{0}: Stopping thread...", thisInfoId));
			}
		}
		#endregion
	}
}
