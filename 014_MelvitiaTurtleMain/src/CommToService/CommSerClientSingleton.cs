/*
 * Keeps one process-wide connection to the communication service and reacts to devices being
 * plugged in. Callers reach the connection through the static Client getter. On first use, or
 * after the connection was lost or closed, the getter disposes the old wrapper, builds a new
 * instance, opens its client and sets IsConnected to true. The IsConnected setter is the one place
 * that starts or tears down the device detector and posts the connected or unavailable notices. A
 * plug event creates a multilogger view model and pings it, and the completed ping either
 * registers the device or refreshes the known one.
 */
using Melvitia.Types;
using System;
using System.Threading;
using System.Windows;
using Melvitia.CommService.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;

namespace Melvitia.Turtle.Main.CommToService
{
	/// <summary>
	/// client of the communication service.
	/// </summary>
	internal class CommSerClientSingleton : IDisposable
	{
		/// <summary>
		/// Shared by every instance: the constructor replaces it each time it runs, and Dispose
		/// sets it to null.
		/// </summary>
		private static CommServiceClient client = null;
		private static readonly object locker = new object();
		private static DetectorServiceClientWrapper detector;

		public static DetectorServiceClientWrapper Detector
		{
			get { return CommSerClientSingleton.detector; }
		}

		/// <summary>
		/// Null means no state is known yet, either before the first connection or after Close, so
		/// the first assignment of either true or false counts as a change.
		/// </summary>
		private static bool? isConnected = null;

		public static bool IsConnected
		{
			get { return isConnected ?? false; }
			set
			{
				// Prevents repeated notices: when isConnected is already true, setting true again
				// does nothing. From null, both values get through because null differs from true
				// and from false.
				if (isConnected != value)
				{
					isConnected = value;
					if (value)
					{
						try
						{
							// A failure here is reported and otherwise ignored. Detector stays
							// null, so no Plugged handler is attached, but the connection still
							// counts as up.
							detector = new DetectorServiceClientWrapper();
						}
						catch (Exception e)
						{
							NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, "Cannot start the device detector")
							                                               	{
							                                               		Description = "Problem with start device detector. Error message: " + e.Message
							                                               	});
						}

						if (detector != null)
							detector.Plugged += detector_Plugged;
						LoggingCommProgram.SaveTextToFile(string.Format("Start communication with communication service."));
						NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, "Start communication with communication service")
						                                               	{
						                                               		Description = "Start communication with communication service."
						                                               	});
						ShortcutNotifyCentrumContainer.ShortcutNotifyCentrum.IsCommSerUnavailable = false;
					}
					else
					{
						// Disposing the detector on disconnect stops plug events while the service
						// is unreachable; a new detector is made on the next change to true.
						if (detector != null)
						{
							detector.Dispose();
							detector = null;
						}

						LoggingCommProgram.SaveTextToFile(string.Format("Error communication with communication service."));
						NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.error, "Error communication with communication service")
						                                               	{
						                                               		Description = "Error communication with communication service."
						                                               	});
						ShortcutNotifyCentrumContainer.ShortcutNotifyCentrum.IsCommSerUnavailable = true;
					}
				}
			}
		}

		private static void detector_Plugged(object sender, PlugUnplugEventArgs e)
		{
			// For this connection type the handler waits three seconds on the event's own thread
			// before building the view model.
			if(e.DeviceIdent.ConnIdent is ConnectionIdentFtdid2xx)
				Thread.Sleep(3000);
			
			// Invoke runs the delegate synchronously on the UI thread, so the view model is
			// created there; device types other than Multilogger return without starting a ping.
			Application.Current.Dispatcher.Invoke(new Action(delegate()
			                                                 	{
			                                                 		DeviceViewModel newVm;

			                                                 		switch (e.DeviceIdent.DevType)
			                                                 		{
			                                                 			case DevType.Multilogger:
			                                                 				newVm = new MultiLoggerViewModel(e.DeviceIdent);
			                                                 				break;
			                                                 			default:
			                                                 				return;
			                                                 		}

			                                                 		PingProcess ping = new PingProcess(newVm as MultiLoggerViewModel);
			                                                 		ping.CompletedEvent += ping_Completed;
			                                                 		ping.Start();
			                                                 	}));
		}

		/// <summary>
		/// Runs when a ping started in detector_Plugged finishes. CheckIsNewSN decides by serial
		/// number: a new device is added to the device container, and a known one comes back in vm.
		/// </summary>
		private static void ping_Completed(object sender, EventArgs e)
		{
			Process process = sender as Process;
			DeviceViewModel vm;
			if (ManageDeviceViewModelContainer.Instance.CheckIsNewSN(process.DeviceVM, out vm))
			{
				ManageDeviceViewModelContainer.Instance.AddDevice(process.DeviceVM, null);
				NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, "New device connected.")
				                                               	{Description = "New device connected."});
			}
			else
			{
				// When the known device now answers on a different connection, its stored
				// identification is replaced with the new one and the connection-type text is
				// refreshed before the state is read again.
				if (!(process.DeviceVM.CommunicationIdent.ConnIdent.EqualsIntf(vm.CommunicationIdent.ConnIdent)))
				{
					vm.Logging("Automaticly Change connection settings from: " + vm.CommunicationIdent.ConnIdent.IntfToString() + " to: " + process.DeviceVM.CommunicationIdent.ConnIdent.IntfToString());
					vm.CommunicationIdent = process.DeviceVM.CommunicationIdent;
					vm.OnPropertyChanged("ConnectionTypeToString");
					vm.GetDeviceState();
				}
				else
					vm.GetDeviceState();
			}
		}

		private CommSerClientSingleton()
		{
			client = new CommServiceClient();
		}

		public static CommServiceClient Client
		{
			get
			{
				// The lock keeps concurrent callers from each building and opening their own
				// client.
				lock (locker)
				{
					// Rebuilds when nothing exists yet, when Dispose or Close cleared the client,
					// or when the connection was marked down. If Open throws, IsConnected is left
					// unchanged and the exception reaches the caller; the manager's loop then sets
					// IsConnected to false.
					if (instance == null || client == null || !IsConnected)
					{
						if (instance != null && client != null && !IsConnected)
							instance.Dispose();

						instance = new CommSerClientSingleton();
						client.Open();
						IsConnected = true;
					}
				}

				return client;
			}
		}

		/// <summary>
		/// Resets isConnected to null rather than false, so no error notice is posted and the next
		/// connection is treated as a fresh start.
		/// </summary>
		public static void Close()
		{
			if (instance != null)
				instance.Dispose();
			isConnected = null;
		}

		#region IDisposable Members

		private static CommSerClientSingleton instance;

		/// <summary>
		/// Works on the static fields, so disposing any instance closes the shared client. If Close
		/// throws, the client is aborted instead, and in both paths client ends up null.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (detector != null)
					detector.Dispose();
				detector = null;
				client.Close();
				client = null;
				LoggingCommProgram.SaveTextToFile(string.Format("Close communication with communication service."));
			}
			catch
			{
				if (client != null)
					client.Abort();
				client = null;
			}
		}

		#endregion
	}
}
