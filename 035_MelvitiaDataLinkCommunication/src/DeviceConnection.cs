/*
 * DeviceServer listens on the configured device port on all interfaces and accepts devices one per
 * poll. For each device it opens a loopback listener on the first port in the configured range
 * that no listed connection uses, starts a DeviceConnection thread for it, and sends the business
 * manager a DeviceConnectedLetter. Each DeviceConnection runs its own ProgramServer on that
 * listener and passes device bytes to whichever ProgramConnection is set at the time; the reverse
 * direction goes through SendToDevice. A BusinessEndedLetter terminates the connection whose
 * program port matches it, and dead connections are dropped from the list on each loop. On
 * shutdown the server terminates and then joins every connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Melvitia.DataLinkCommon;
using Melvitia.ServiceUtils;
using Melvitia.Threading;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols;

namespace Melvitia.DataLinkCommunication
{
	/// <summary>
	/// TCP/IP connection to a device
	/// </summary>
	public class DeviceConnection : ThreadWrapper
	{
		#region Properties...
		/// <summary>
		/// Program connection set by ProgramServer
		/// </summary>
		public ProgramConnection ProgramConnection
		{
			// This takes the same lock as the forwarding step in Execute, so swapping or clearing
			// the program connection waits for any send in progress to finish, and a send never
			// uses a reference that is changing under it.
			set
			{
				lock (programConnectionLock)
				{
					this.programConnection = value;
				}
			}
		}

		/// <summary>
		/// Device client TCP/IP endpoint info
		/// </summary>
		public string DeviceEndpointInfo { get; private set; }

		/// <summary>
		/// TCP/IP port of the program server
		/// </summary>
		public int ProgramServerPort { get; private set; }
		#endregion

		/// <summary>
		/// The device socket belongs to this object and is closed in Execute's finally block.
		/// </summary>
		private TcpClient deviceClient;
        /// <summary>
        /// The listener must already be started when it is passed in, because its bound port is
        /// read in the constructor; ProgramServer stops it.
        /// </summary>
        private TcpListener programListener;

		/// <summary>
		/// This is null while no program is attached. ProgramServer sets it and clears it, and
		/// ProgramConnection also clears it when it exits.
		/// </summary>
		private ProgramConnection programConnection;
		private object programConnectionLock = new object();

		public DeviceConnection(TcpClient deviceClient, TcpListener programListener)
		{
			this.deviceClient = deviceClient;
			this.programListener = programListener;

			// DeviceServer compares this port against BusinessEndedLetter endpoints and
			// SearchFirstAvailPort, so it is the connection's identity within the server.
			ProgramServerPort = Convert.ToInt32(((System.Net.IPEndPoint)programListener.LocalEndpoint).Port);

			DeviceEndpointInfo = Helper.RemoteClientInfo(deviceClient);
		}

		/// <summary>
		/// Send content of the buf byte array as a data to the device.
		/// </summary>
		public bool SendToDevice(byte[] buf)
		{
			// A return of true means the thread is terminated and nothing was sent;
			// ProgramConnection stops its loop on true. Socket errors from Send are thrown to the
			// caller.
			if (Terminated)
				return true;
			deviceClient.Client.Send(buf);
			return false;
		}

		#region Thread code part

	    protected override void Execute()
	    {
	        string thisInfoId = string.Format("DeviceConnection ({0})", DeviceEndpointInfo);
	        // The thread name carries the device endpoint, so log lines from different devices can
	        // be told apart.
	        Thread.CurrentThread.Name = thisInfoId;

	        CommLog.Append(LogTypeEnum.Extreme, string.Format("{0}: Starting thread...", thisInfoId));

	        try
	        {
	            // The program server lives only as long as this thread, so programs can connect
	            // only while the device link is up. It receives this object so it can set
	            // ProgramConnection.
	            ProgramServer progServer = new ProgramServer(programListener, this);
	            try
	            {
	                progServer.Start();

	                // The loop ends on Terminate, on the socket reporting it is disconnected, or
	                // on the peek check finding the device closed; an exception from forwarding
	                // also leaves it, through both finally blocks.
	                while (!Terminated)
	                {
	                    if (deviceClient.Connected)
	                    {
	                        // Available is polled so that Receive never blocks, which keeps
	                        // Terminated checked about every 100 ms.
	                        int availCount = deviceClient.Available;
	                        if (availCount > 0)
	                        {
	                            CommLog.Append(LogTypeEnum.Verbose,
	                                string.Format("{0}: Device --> {1} bytes", thisInfoId, availCount));

	                            byte[] buf = new byte[availCount];
	                            // Receive may return fewer bytes than Available reported, so the
	                            // buffer is trimmed to the count actually read. For example, if 10
	                            // bytes are reported and 10 are read, the length stays 10; if only
	                            // 6 are read, the buffer is cut to 6. The logged count is still
	                            // the Available figure.
	                            Array.Resize(ref buf, deviceClient.Client.Receive(buf));

	                            CommLog.AppendData(
	                                string.Format("{0}: Device --> {1} bytes DATA:", thisInfoId, availCount), buf);
	                            // The same bytes are logged a second time, through
	                            // COBSCodec.DecodePacket as the decoder.
	                            CommLog.AppendData(
	                                string.Format("{0}: Device --> {1} bytes DECODED:", thisInfoId, availCount), buf,
	                                COBSCodec.DecodePacket);

								// When no program is attached, the bytes read from the device are
								// dropped rather than buffered.
								lock (programConnectionLock)
								{
									if (programConnection != null)
									{
										programConnection.SendToProgram(buf);
									}
								}
	                        }
	                        else if (!Helper.IsTcpClientConnected(deviceClient))
	                        {
	                            // the device has closed the connection
	                            break;
	                        }
	                        else
	                        {
	                            // nothing avaialble to read, thread can sleep a bit...
	                            Thread.Sleep(100);
	                        }
	                    }
	                    else // Device is not connected anymore, end the loop
	                    {
	                        break;
	                    }
	                }
	            }
	            finally
	            {
					try
					{
						// Terminate comes first, so SendToDevice calls from the program side
						// return true from here on. A failure while closing is only logged, so the
						// program server below is still shut down.
						Terminate();
						deviceClient.Close();
					}
					catch (Exception excptn)
					{
						CommLog.Append(LogTypeEnum.Error,
							string.Format("{0}: Exception (I): {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
								UserMessageWithAllMessages));
						CommLog.Append(LogTypeEnum.Debug,
							string.Format("{0}: Exception (I): {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
								FullDebug));
					}

	                // The program server is stopped after the device socket is closed, and the
	                // join waits until it has ended its program connection and stopped the
	                // listener.
	                progServer.Terminate();
	                progServer.Join();
	            }
	        }
			catch (Exception excptn)
			{
				CommLog.Append(LogTypeEnum.Error,
					string.Format("{0}: Exception (II): {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
						UserMessageWithAllMessages));
				CommLog.Append(LogTypeEnum.Debug,
					string.Format("{0}: Exception (II): {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
						FullDebug));
			}
	        finally
	        {
	            CommLog.Append(LogTypeEnum.Extreme, string.Format("{0}: Ending thread...", thisInfoId));
	        }
	    }
		#endregion
	}

	/// <summary>
	/// This class accept TCP/IP connections from devices and run their connections.
	/// </summary>
	public class DeviceServer : ConsumerThread
	{
        /// <summary>
        /// This exception lets Execute tell a full port range apart from other listener start
        /// failures.
        /// </summary>
        private class NoAvailPortException : Exception
	    {
	    }
        
        /// <summary>
        /// The business manager receives a DeviceConnectedLetter for each device that is accepted.
        /// </summary>
        private ILetterConsumer businessManager;

		/// <summary>
		/// Only this thread's Execute and the private methods it calls touch the list, so it has no
		/// lock. Connections that have ended stay in it until the next ReleaseDeadDeviceConnections
		/// pass.
		/// </summary>
		private List<DeviceConnection> deviceConnectionList;
        
        /// <summary>
        /// Once set, this is never cleared. New devices wait in the listener backlog, while letters
        /// and cleanup go on.
        /// </summary>
        private bool listeningStopped;
        private object listeningStoppedLocker = new object();
        public bool ListeningStopped
        {
            get
            {
                lock (listeningStoppedLocker)
                {
                    return listeningStopped;
                }
            }
        }
        public void StopListening()
        {
            lock (listeningStoppedLocker)
            {
                listeningStopped = true;
            }
        } 


		public DeviceServer(ILetterConsumer businessManager)
		{
			this.businessManager = businessManager;
			deviceConnectionList = new List<DeviceConnection>();
		    listeningStopped = false;
		}

		/// <summary>
		/// Clear unused DeviceConnection objects
		/// </summary>
		private void ReleaseDeadDeviceConnections()
		{
			// Dead entries are collected first and removed afterwards, because removing from a
			// List while enumerating it throws.
			var deviceConnectionsToBeRemoved = new List<DeviceConnection>();

			foreach (var dc in deviceConnectionList)
			{
				if (dc.IsAlive() == false)
				{
					deviceConnectionsToBeRemoved.Add(dc);
				}
			}

			foreach (var dc in deviceConnectionsToBeRemoved)
			{
				deviceConnectionList.Remove(dc);
			}
		}

		/// <summary>
		/// Terminate needed threads according to letters from businesManager
		/// </summary>
		private void TerminateDeviceConnectionThds()
		{
			Letter letter;
			// The whole queue inherited from ConsumerThread is drained on each loop pass.
			while (consumerQueue.TryDequeue(out letter))
			{
				if (letter is BusinessEndedLetter)
				{
					// Connections are matched by program server port. Ports are unique in the
					// list, so at most one is terminated; a letter with no match is ignored.
					int tcpPortNumber = (letter as BusinessEndedLetter).ProgramServerEndpoint.Port;

					bool found = false;
					int i = 0;
					while ((found == false) && i < deviceConnectionList.Count)
					{
						if (deviceConnectionList[i].ProgramServerPort == tcpPortNumber)
						{
							deviceConnectionList[i].Terminate();
							found = true;
						}
						else
						{
							++i;
						}
					}
				}
				else
				{
					CommLog.Append(LogTypeEnum.Error,
						"DeviceServer thread received unknown letter.");
				}
			}
		}

		/// <summary>
		/// Search from `fromPortNumber` to `toPortNumber` using field `deviceConnectionList`.
		/// Take number as not used if there is no deviceConnectionList._dc.ProgramServerPort == TcpPortNumber.
		/// Return first available TCP/IP port number.
		/// Could throw exception.
		/// </summary>
		private int SearchFirstAvailPort(int fromPortNumber, int toPortNumber)
		{
			// Bad bounds throw ArgumentException, not NoAvailPortException, so callers treat them
			// as a general start failure.
			if (fromPortNumber < 1 || toPortNumber < 1 || toPortNumber < fromPortNumber)
			{
				throw new ArgumentException("fromPortNumber, toPortNumber must be greater then 0 and from must not be "
					+ "lower then to.");
			}

			bool found = false;
			// This is a linear scan from the low end. For example, with the range 5000–5002 and
			// 5000 in use, it returns 5001. Ports of terminated connections not yet removed still
			// count as used.
			while ((found == false) && fromPortNumber <= toPortNumber)
			{
				if (deviceConnectionList.Any(d => d.ProgramServerPort == fromPortNumber) == false)
				{
					return fromPortNumber;
				}
				++fromPortNumber;
			}

			// Every port in the range is held by a listed connection.
			throw new NoAvailPortException();
		}

		/// <summary>
		/// Create TcpListener object for program to accept connections.
		/// Try several times according to DataLinkConfig.ProgramServerMaxStartAttempts value.
		/// Could throw exception.
		/// </summary>
		private TcpListener CreateProgramListenerAndStartIt()
		{
			// Each attempt searches again. If the search threw, port stays 0 and the next attempt
			// starts at the bottom of the range. If Start failed, for example because another
			// process holds the port, the next attempt starts at port + 1, or at the bottom again
			// when port was the top. With 5000–5002, a failed Start on 5000 retries from 5001.
			// Once the attempts are used up, the last exception is thrown.
			int tryNumber = 1;
			int searchFrom = DataLinkConfig.Instance.ProgramServerPortRangeFrom;
			while (true)
			{
				int port = 0;
				try
				{
					port = SearchFirstAvailPort(searchFrom, DataLinkConfig.Instance.ProgramServerPortRangeTo);
					// The program side binds to loopback only, so only local programs can reach a
					// device.
					TcpListener newListener = new TcpListener(System.Net.IPAddress.Loopback, port);

					newListener.Start();
					return newListener;
				}
				catch (Exception excptn)
				{
					if (tryNumber >= DataLinkConfig.Instance.ProgramServerMaxStartAttempts)
						throw excptn;
					++tryNumber;
					searchFrom = (port > 0 && port < DataLinkConfig.Instance.ProgramServerPortRangeTo)
						? port + 1 : DataLinkConfig.Instance.ProgramServerPortRangeFrom;
				}
			}
		}

		#region Thread code part
		protected override void Execute()
		{
			// This string is used only to name and log the thread; the real listener is created
			// below.
			string myTcpIpEndpoint = Helper.IpEndpointInfo(
				new System.Net.IPEndPoint(System.Net.IPAddress.Any, DataLinkConfig.Instance.DeviceServerPort));

			string thisInfoId = string.Format("DeviceServer ({0})", myTcpIpEndpoint);
			Thread.CurrentThread.Name = thisInfoId;

			CommLog.Append(LogTypeEnum.Extreme, string.Format("{0}: Starting thread...", thisInfoId));
			try
			{
				// Devices are accepted on every interface at the configured port.
				TcpListener listenerSocket = new TcpListener(System.Net.IPAddress.Any,
					DataLinkConfig.Instance.DeviceServerPort);
				listenerSocket.Start();
				CommLog.Append(LogTypeEnum.Verbose, string.Format("{0}: Started to listen.", thisInfoId));

				try
				{
					try
					{
						// The list is cleaned before letters are handled, so a BusinessEndedLetter
						// is matched only against live connections.
						while (!Terminated)
						{
							// release threads which are not alive
							ReleaseDeadDeviceConnections();

							// terminate threads which should be according to the letters from businessManager
							TerminateDeviceConnectionThds();

							// Pending is checked so that AcceptTcpClient never blocks, and
							// termination and letters are seen within about 250 ms.
							if ((listenerSocket.Pending()) && (ListeningStopped == false))
							{
								TcpClient newDeviceClient = listenerSocket.AcceptTcpClient();

								string deviceEndpointInfo = Helper.RemoteClientInfo(newDeviceClient);
								CommLog.Append(LogTypeEnum.Verbose, string.Format("{0}: Device {1} connected.", thisInfoId,
									deviceEndpointInfo));

								TcpListener programSocketListener = null;
								try
								{
									// If no program listener can be made, the device socket is
									// closed and the device is never listed or reported.
									programSocketListener = CreateProgramListenerAndStartIt();
								}
								catch (NoAvailPortException)
								{
									newDeviceClient.Close();

									CommLog.Append(LogTypeEnum.Error,
										string.Format("{0}: Unable to create program server socket for device "
											+ "connection ({1}) due to there is no available TCP/IP port.",
											thisInfoId, deviceEndpointInfo));
									continue;
								}
								catch (Exception excptn)
								{
									newDeviceClient.Close();

									CommLog.Append(LogTypeEnum.Error,
										string.Format("{0}: Unable to create program server socket for device "
											+ "connection ({1}) due to following error during starting: {2}",
											thisInfoId, deviceEndpointInfo, new Exceptions.ExcExplorer(excptn).
												UserMessageWithAllMessages));
									CommLog.Append(LogTypeEnum.Debug,
										string.Format("{0}: Unable to create program server socket for device "
											+ "connection ({1}) due to following error during starting: {2}",
											thisInfoId, deviceEndpointInfo, new Exceptions.ExcExplorer(excptn).
												FullDebug));
									continue;
								}

								// Ownership of the started listener passes to the connection,
								// whose ProgramServer stops it.
								DeviceConnection newDeviceConnection = new DeviceConnection(newDeviceClient,
									programSocketListener);

								// The connection is listed before it starts, so its port counts as
								// used in later searches. The letter sent after Start carries the
								// program, device and server endpoints together with a tunnel
								// description.
								deviceConnectionList.Add(newDeviceConnection);
								newDeviceConnection.Start();

								// notify businessManager with a letter about successful connection to the device
								businessManager.ConsumeLetter(new DeviceConnectedLetter()
								{
									ProgramServerEndpoint = (System.Net.IPEndPoint)programSocketListener.LocalEndpoint,
									DeviceEndpoint = (System.Net.IPEndPoint)newDeviceClient.Client.RemoteEndPoint,
									DeviceServerEndpoint = (System.Net.IPEndPoint)newDeviceClient.Client.LocalEndPoint,

									TunnelEndpointsInfo = string.Format("{0} <--> {1}",
										Helper.ListenerInfo(programSocketListener),
										newDeviceConnection.DeviceEndpointInfo)
								});
							}
							else
							{
								// nothing to do...
								Thread.Sleep(250);
							}
						}
					}
					finally
					{
						CommLog.Append(LogTypeEnum.Extreme,
							string.Format("{0}: Starting terminating. Before releasing deviceConnectionList...",
						thisInfoId));

						// release each deviceConnectoin thread:
						foreach (var deviceConn in deviceConnectionList)
						{
							// All connections are signalled first and joined afterwards, so they
							// wind down in parallel instead of one after another.
							deviceConn.Terminate();
						}

						foreach (var deviceConn in deviceConnectionList)
						{
							deviceConn.Join();
						}
					}
				}
				catch (Exception excptn)
				{
					CommLog.Append(LogTypeEnum.Error,
						string.Format("{0}: Exception (I): {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
							UserMessageWithAllMessages));
					CommLog.Append(LogTypeEnum.Debug,
						string.Format("{0}: Exception (I): {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
							FullDebug));
				}
				finally
				{
					// The device listener is stopped whether the loop ended normally or by an
					// exception.
					listenerSocket.Stop();
					CommLog.Append(LogTypeEnum.Verbose, string.Format("{0}: Stopped listening.", thisInfoId));
				}
			}
			catch (Exception excptn)
			{
				CommLog.Append(LogTypeEnum.Error,
					string.Format("{0}: Exception (II): {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
						UserMessageWithAllMessages));
				CommLog.Append(LogTypeEnum.Debug,
					string.Format("{0}: Exception (II): {1}", thisInfoId, new Exceptions.ExcExplorer(excptn).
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
