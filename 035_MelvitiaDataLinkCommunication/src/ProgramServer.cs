/*
 * Serves program clients for one device connection, one at a time, on its loopback listener. Each
 * accepted client gets a ProgramConnection, which is registered with the device and started, and
 * this thread then polls until that connection ends; other programs wait in the listener backlog
 * meanwhile. On termination the current connection is terminated and joined, its client is closed,
 * and the listener is stopped.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Melvitia.DataLinkCommon;
using Melvitia.ServiceUtils;
using Melvitia.Threading;

namespace Melvitia.DataLinkCommunication
{
	/// <summary>
	/// Listens on TCP/IP ports for program connections.
	/// </summary>
	public class ProgramServer : ThreadWrapper
	{
		private TcpListener programListener;
		private DeviceConnection deviceConnection;

		public ProgramServer(TcpListener programListener, DeviceConnection devConn)
		{
			this.programListener = programListener;
			this.deviceConnection = devConn;
		}
		
		#region Thread code part
		protected override void Execute()
		{
			string tunnelEndpointsInfo = string.Format("{0} <--> {1}", Helper.ListenerInfo(programListener),
				deviceConnection.DeviceEndpointInfo);

			string thisInfoId = string.Format("ProgramServer ({0})", tunnelEndpointsInfo);
			Thread.CurrentThread.Name = thisInfoId;

			CommLog.Append(LogTypeEnum.Extreme, string.Format("{0}: Starting thread...", thisInfoId));

			try
			{
				CommLog.Append(LogTypeEnum.Verbose, string.Format("{0}: Started to listen.", thisInfoId));

				try
				{
					while (!Terminated)
					{
						// Pending keeps AcceptTcpClient from blocking, so Terminated is seen
						// within about 100 ms.
						if (programListener.Pending())
						{
							TcpClient newProgramClient = programListener.AcceptTcpClient();

							try
							{
								CommLog.Append(LogTypeEnum.Verbose, string.Format("{0}: Program {1} connected.",
									thisInfoId, Helper.RemoteClientInfo(newProgramClient)));

								ProgramConnection newProgramConnection = new ProgramConnection(deviceConnection,
									newProgramClient, tunnelEndpointsInfo);

								try
								{
									// The reference is set before Start, so device bytes can be
									// sent to the program as soon as its thread runs.
									deviceConnection.ProgramConnection = newProgramConnection;
									newProgramConnection.Start();

									// Termination is passed on to the active connection; the loop
									// then waits for it to notice and end.
									while (!newProgramConnection.Terminated && newProgramConnection.IsAlive())
									{
										if (Terminated)
											newProgramConnection.Terminate();
										else
											Thread.Sleep(100);
									}
								}
								finally
								{
									// The reference is cleared before the join so the device
									// thread stops sending while the connection ends.
									deviceConnection.ProgramConnection = null;

									newProgramConnection.Terminate();
									newProgramConnection.Join();

									newProgramConnection = null;
								}
							}
							finally
							{
								// The client socket is closed here, even if creating or starting
								// the ProgramConnection threw.
								newProgramClient.Close();
							}
						}
						else
						{
							// nothing to do...
							Thread.Sleep(100);
						}
					}
				}
				catch (Exception excptn)
				{
					CommLog.Append(LogTypeEnum.Error,
						string.Format("{0}: Exception (I): ({1})", thisInfoId, new Exceptions.ExcExplorer(excptn).
							UserMessageWithAllMessages));
					CommLog.Append(LogTypeEnum.Debug,
						string.Format("{0}: Exception (I): ({1})", thisInfoId, new Exceptions.ExcExplorer(excptn).
							FullDebug));
				}
				finally
				{
					// The listener is stopped on every exit, so the program port is freed when the
					// device connection ends.
					programListener.Stop();
					CommLog.Append(LogTypeEnum.Verbose, string.Format("{0}: Stopped listening.", thisInfoId));
				}
			}
			catch (Exception excptn)
			{
				CommLog.Append(LogTypeEnum.Error,
					string.Format("{0}: Exception (II): ({1})", thisInfoId, new Exceptions.ExcExplorer(excptn).
						UserMessageWithAllMessages));
				CommLog.Append(LogTypeEnum.Debug,
					string.Format("{0}: Exception (II): ({1})", thisInfoId, new Exceptions.ExcExplorer(excptn).
						FullDebug));
			}
			finally
			{
				CommLog.Append(LogTypeEnum.Extreme, string.Format("{0}: Ending thread...", thisInfoId));
			}
		}
		#endregion
	}
}
