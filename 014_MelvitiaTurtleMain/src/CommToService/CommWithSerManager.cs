/*
 * Runs a background thread that owns the list of running device processes and keeps the service
 * connection alive. Processes register through AddProcess, and the thread drops them once they are
 * no longer alive. The lookup methods let callers inspect the list, and every access to it goes
 * through lockerProcesses. Start launches the thread; Stop refuses new processes, stops running
 * ones, waits briefly for them to drain and then closes the service client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;

namespace Melvitia.Turtle.Main.CommToService
{
	internal class CommWithSerManager
	{
		private static CommWithSerManager instance;
		private List<Process> processes;
		private object lockerProcesses;
		private uint counter;
		private Thread work;
		private bool isRunning;
		private bool stopping;

		public bool IsRunning
		{
			get { return isRunning; }
			set { isRunning = value; }
		}

		private CommWithSerManager()
		{
			processes = new List<Process>();
			lockerProcesses = new object();

			counter = 0;
			stopping = false;
		}

		public static CommWithSerManager Instance
		{
			get
			{
				// Created on first access; the thread is not started until Start is called.
				if (instance == null)
					instance = new CommWithSerManager();
				return instance;
			}
		}

		public void Start()
		{
			if (!IsRunning)
			{
				LoggingCommProgram.SaveTextToFile(string.Format("Start communication service manager."));
				// A background thread, so it does not keep the application alive on exit.
				work = new Thread(Work)
				       	{Name = "CommWithCommSerManager", IsBackground = true};
				isRunning = true;
				lock (lockerProcesses)
				{
					stopping = false;
				}
				work.Start();
			}
		}

		public void Stop()
		{
			if (IsRunning)
			{
				// stopping is set under the same lock that AddProcess checks, so no process can be
				// added after the existing ones are told to stop.
				lock (lockerProcesses)
				{
					stopping = true;
					foreach (Process process in processes)
					{
						if (!process.IsStopping)
						{
							process.Stop();
						}
					}
				}

				// Waits at most 5 × 100 ms for the Work thread to remove stopped processes; any
				// still listed afterwards are logged below.
				for (int i = 0; processes != null && processes.Count > 0 && i < 5; i++)
					Thread.Sleep(100);

				IsRunning = false;
				// Setting IsRunning to false ends the Work loop at its next check; the short sleep
				// gives the loop a chance to exit before the client is closed.
				Thread.Sleep(10);

				CommSerClientSingleton.Close();

				lock (lockerProcesses)
				{
					LoggingCommProgram.SaveTextToFile(string.Format("Stop manager, count processes: {0}", processes.Count));
					foreach (Process item in processes)
						item.LoggingProcessState("");
				}
			}
		}

		private void Work(object obj)
		{
			// Starts at 50, so the first pass reaches 51 and checks the connection at once. After
			// the reset to 0, a check comes every 51 passes, about 5 seconds at 100 ms each.
			int countCycle = 50;
			while (IsRunning)
			{
				List<Process> removeProcess = null;
				lock (lockerProcesses)
				{
					// Dead processes are first copied into a separate list, so the shared list is
					// not changed while it is being enumerated.
					removeProcess = processes.Where(w => w.IsAlive == false).ToList();
				}

				foreach (Process proc in removeProcess)
				{
					lock (lockerProcesses)
					{
						proc.LoggingProcessState("remove from manager: " + processes.Remove(proc));
					}
				}

				countCycle++;
				if (countCycle > 50)
				{
					if (!CommSerClientSingleton.IsConnected)
					{
						try
						{
							// Reading Client reconnects as a side effect; if opening fails, the
							// catch marks the connection down.
							CommServiceClient client = CommSerClientSingleton.Client;
						}
						catch
						{
							CommSerClientSingleton.IsConnected = false;
						}
					}
					countCycle = 0;
				}

				Thread.Sleep(100);
			}
		}

		public uint AddProcess(Process process)
		{
			lock (lockerProcesses)
			{
				// Returns 0 while stopping. The counter skips 0 when it wraps past uint.MaxValue,
				// so an accepted process always gets a nonzero id.
				if (stopping)
					return 0;
				processes.Add(process);
				counter++;
				if (counter == 0)
					counter++;
				return counter;
			}
		}

		internal void StopOperationsByDevice(DeviceViewModel deviceViewModel)
		{
			lock (lockerProcesses)
			{
				foreach (Process process in processes.Where(w => w.DeviceVM.Equals(deviceViewModel)))
				{
					process.Stop();
				}
			}
		}

		internal bool HasProcess(DeviceViewModel deviceViewModel)
		{
			lock (lockerProcesses)
			{
				return processes.Exists(process => process.DeviceVM == deviceViewModel);
			}
		}

		internal bool HasPingProcess(DeviceViewModel deviceViewModel)
		{
			lock (lockerProcesses)
			{
				return processes.Exists(process => process.DeviceVM == deviceViewModel && process is IPingProcess);
			}
		}

		internal bool HasProcessReadConf(DeviceViewModel deviceViewModel)
		{
			lock (lockerProcesses)
			{
				return processes.Exists(process => process.DeviceVM == deviceViewModel && process is IProcessWithReadConfiguratioOp);
			}
		}

		internal bool HasWriteConfProcess(DeviceViewModel deviceViewModel)
		{
			lock (lockerProcesses)
			{
				return processes.Exists(process => process.DeviceVM == deviceViewModel && process is WriteConfigurationProcess);
			}
		}

		internal List<Process> GetProcesses(DeviceViewModel deviceViewModel)
		{
			// Returns a copy, so callers can iterate it outside the lock.
			List<Process> list = new List<Process>();
			lock (lockerProcesses)
			{
				list = processes.Where(process => process.DeviceVM == deviceViewModel).ToList();
			}
			return list;
		}
	}
}
