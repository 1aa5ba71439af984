/*
 * Defines the Multilogger jobs run by the Process base. Each class builds request data and passes
 * it to RunOperation, which runs the service operation on the process's own thread and throws on
 * an error or a stop. Ping, read, download, erase and the single-command processes return one
 * response. WriteConfigurationProcess enters the edit mode and keeps it alive until
 * SetWriteConfData supplies data or the process stops, then writes under the edit mode's ticket.
 * DisplayProcess decodes the configuration once, then reads measured data in a loop until stopped.
 * Subclasses of ProgressPercentProcess re-raise each operation's progress.
 */
using System;
using System.Collections;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
	/// <summary>A process that reports the progress of its operations</summary>
	public abstract class ProgressPercentProcess : Process, IProgressPercentProcess
	{
		/// <summary>
		/// Handlers run on the process's background thread, because the operation raises progress
		/// from inside RunOperation.
		/// </summary>
		public event EventHandler<Operation.ProgressPercentEventArgs> ProgressPercentEvent;

		protected ProgressPercentProcess(DeviceViewModel vm) : base(vm) { }

		/// <summary>
		/// RunOperation subscribes this method to every operation it runs. The method passes the
		/// operation's arguments on unchanged, with this process as the sender.
		/// </summary>
		protected override void OnProgressPercent(Operation.ProgressPercentEventArgs e)
		{
			EventHandler<Operation.ProgressPercentEventArgs> handler = ProgressPercentEvent;
			if (handler != null)
				handler(this, e);
		}
	}

	/// <summary>
	/// Ping of a Multilogger: reads its current states (the service pings it on starting the communication).
	/// A device first met gets the serial number the ping gives.
	/// </summary>
	public class PingProcess : Process, IPingProcess
	{
		public class PingProccesCompletedEventArg : ProccesCompletedEventArg
		{
			public PingProccesCompletedEventArg(OpResponseData responseData, bool isNewStartComm, byte[] fw, byte[] fwx)
				: base(responseData)
			{
				this.IsNewStartComm = isNewStartComm;
				this.FW = fw;
				this.FWx = fwx;
			}

			/// <summary>The program talks to the device for the first time (or after it was reconnected)</summary>
			public bool IsNewStartComm { get; private set; }
			public byte[] FW { get; private set; }
			public byte[] FWx { get; private set; }
		}

		public PingProcess(DeviceViewModel vm) : base(vm) { }

		protected override ProccesCompletedEventArg Run()
		{
			// The cast expects the read-current-states response. Any other type throws, and Work
			// then ends the process as stopped by error.
			var states = (MultiloggerReadCurrentDevStatesResponseData)RunOperation(OpType.ReadCurrentDevStates, new MultiloggerRequestData());
			MultiloggerPingResponseData ping = states.PingResponseData;
			byte[] fw = null;
			if (ping != null)
			{
				// Only the segment's Count bytes starting at its Offset are copied, not the whole
				// underlying array. For example, Offset 4 and Count 3 copy Array[4], [5] and [6].
				fw = new byte[ping.FW.Count];
				Array.Copy(ping.FW.Array, ping.FW.Offset, fw, 0, fw.Length);
				// The serial number from the ping is taken only when none is known, so an existing
				// one is never overwritten.
				if (DeviceVM.CommunicationIdent.SerialNumber == null)
					DeviceVM.CommunicationIdent.SerialNumber = ping.SerialNumber;
			}
			// False whenever the ping gave no data. Otherwise true when the view model has no
			// firmware yet or is not connected.
			bool isNew = fw != null && (DeviceVM.FW == null || !DeviceVM.IsConnect);
			return new PingProccesCompletedEventArg(states, isNew, fw, null);
		}
	}

	/// <summary>Reads sections of the configuration</summary>
	public class ReadConfigurationProcess : ProgressPercentProcess, IProcessWithReadConfiguratioOp
	{
		public class ReadConfogurationProccesCompletedEventArg : ProccesCompletedEventArg
		{
			public ReadConfogurationProccesCompletedEventArg(OpResponseData responseData, EepromSectionsEnum sections)
				: base(responseData)
			{
				this.Sections = sections;
			}

			public EepromSectionsEnum Sections { get; private set; }
		}

		/// <summary>The sections the configuration editor (MultiLoggerViewModel) reads and writes, and the display shows the values by</summary>
		internal const EepromSectionsEnum CONFIGURATION_SECTIONS = EepromSectionsEnum.SerialNumber | EepromSectionsEnum.DeviceConfNumber |
			EepromSectionsEnum.NVParameters | EepromSectionsEnum.TimeSettings | EepromSectionsEnum.ExternalUnitProtection | EepromSectionsEnum.Sensor |
			EepromSectionsEnum.NumericalChannels | EepromSectionsEnum.BooleanChannels | EepromSectionsEnum.InputSetting |
			EepromSectionsEnum.DigitalBinaryInputSetting | EepromSectionsEnum.ChannelCompute | EepromSectionsEnum.FanProtection |
			EepromSectionsEnum.SensorVariant | EepromSectionsEnum.XPort | EepromSectionsEnum.EMail;

		private readonly EepromSectionsEnum sections;

		public ReadConfigurationProcess(DeviceViewModel vm, EepromSectionsEnum sections)
			: base(vm)
		{
			this.sections = sections;
		}

		/// <summary>
		/// Turns the section flags into a page mask and also asks for the device info and the PC
		/// time. The read, edit-mode and display processes all build their read request here.
		/// </summary>
		internal static MultiloggerReadConfRequestData CreateRequest(EepromSectionsEnum sections)
		{
			return new MultiloggerReadConfRequestData
			{
				PagesMask = EepromSectionPagesHelper.GetPageFlags(sections),
				ReadDeviceInfoData = true,
				ReadDevicePcTime = true
			};
		}

		protected override ProccesCompletedEventArg Run()
		{
			return new ReadConfogurationProccesCompletedEventArg(RunOperation(OpType.ReadConf, CreateRequest(sections)), sections);
		}
	}

	/// <summary>
	/// Writing of the configuration in the device's edit mode: the edit mode is entered (the configuration
	/// read again when the device holds another one) and kept while the user edits; the configuration set by
	/// SetWriteConfData is then written by the operation that takes the edit mode over.
	/// </summary>
	public class WriteConfigurationProcess : ProgressPercentProcess, IConfigurationWithEditModeProcess, IWriteConfigurationProcess
	{
		public event EventHandler<ProcessStartEditModeCompletedEventArgs> StartEditedEvent;

		/// <summary>
		/// Volatile because SetWriteConfData is called from another thread, while the process
		/// thread reads this field in the KeepAlive condition.
		/// </summary>
		private volatile MultiloggerWriteConfRequestData writeConfData;

		public WriteConfigurationProcess(DeviceViewModel vm) : base(vm) { }

		public bool WantToWriteConf { get { return writeConfData != null; } }

		public bool IsEditMode { get; private set; }

		public bool DownloadedRecord { get { return writeConfData != null && writeConfData.ReadMeasuredDataRequested; } }

		/// <summary>The configuration to write; ends the editing</summary>
		public void SetWriteConfData(MultiloggerWriteConfRequestData data)
		{
			writeConfData = data;
		}

		protected override ProccesCompletedEventArg Run()
		{
			// NConf is the configuration number the program holds, or 0 when the device info is
			// not a ConfigurationWithConfNumber. The read is forced when no configuration is
			// loaded yet.
			var conf = DeviceVM.DeviceInfoData as ConfigurationWithConfNumber;
			var request = new MultiloggerKeepEditConfFromPcModeRequestData
			{
				NConf = conf != null ? conf.ConfNumber : (byte)0,
				ReadConfNoMatterNConfEquals = DeviceVM.ConfigurationData == null,
				readConfRequestData = ReadConfigurationProcess.CreateRequest(EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT)
			};
			var editOp = new StartEditingOperation(DeviceVM.CommunicationIdent, request);
			// Because this is an IStartEditingOperation, Operation.Start leaves its ticket open
			// after a non-null result, so the edit mode stays held on the service.
			var edit = (MultiloggerKeepEditConfFromPcModeResponseData)RunOperation(editOp);
			IsEditMode = true;
			EventHandler<ProcessStartEditModeCompletedEventArgs> handler = StartEditedEvent;
			if (handler != null)
				handler(this, new ProcessStartEditModeCompletedEventArgs(edit.readConfResponseData != null && DeviceVM.ConfigurationData != null, edit.readConfResponseData));

			// Polls the edit ticket every 100 ms while waiting. The wait ends when write data is
			// set or the process is stopping, or when Stop cancels the edit operation, which is
			// then ActualOperation.
			editOp.KeepAlive(() => writeConfData == null && !IsStopping);
			// Without data the wait ended by stopping. The exception makes Work report the process
			// as stopped.
			if (writeConfData == null)
				throw new OperationCanceledException();

			// The write takes over the still-open edit mode through its ticket.
			writeConfData.AncestorTicket = editOp.Ticket;
			// RunOperation makes the write the ActualOperation, so a Stop from here on cancels the
			// write and not the edit.
			OpResponseData written = RunOperation(OpType.WriteConf, writeConfData);
			IsEditMode = false;
			return new ProccesCompletedEventArg(written);
		}

		/// <summary>
		/// IsEditMode is cleared at once, before the process thread notices the stop.
		/// </summary>
		public override void Stop()
		{
			IsEditMode = false;
			base.Stop();
		}
	}

	public class DisplayProccesEventArgs : EventArgs
	{
		public DisplayProccesEventArgs(ConfigurationMultiLogger configuration, MultiloggerReadCurrentMeasuredDataResponseData currentMeasuredData)
		{
			this.Configuration = configuration;
			this.CurrentMeasuredData = currentMeasuredData;
		}

		public ConfigurationMultiLogger Configuration { get; private set; }
		public MultiloggerReadCurrentMeasuredDataResponseData CurrentMeasuredData { get; private set; }
	}

	/// <summary>
	/// Online display: reads the current measured data again and again (at the refresh interval of the
	/// program settings) until it is stopped, and hands each reading to the displays.
	/// </summary>
	public class DisplayProcess : Process, IDisplayProcess
	{
		/// <summary>
		/// The hand-written accessors keep a count of subscribers next to the delegate.
		/// </summary>
		private EventHandler newDisplayData;
		private int subscribers;

		public DisplayProcess(DeviceViewModel vm) : base(vm) { }

		public event EventHandler NewDisplayDataEvent
		{
			// Interlocked keeps the count exact when subscribers are added or removed from several
			// threads at once.
			add { newDisplayData += value; Interlocked.Increment(ref subscribers); }
			remove { newDisplayData -= value; Interlocked.Decrement(ref subscribers); }
		}

		/// <summary>
		/// True with two or more subscribers. For example, a count of 2 gives true and a count of 1
		/// gives false.
		/// </summary>
		public bool ExistCustom { get { return subscribers > 1; } }

		protected override ProccesCompletedEventArg Run()
		{
			// The configuration is read and decoded once, before the loop. Each reading is handed
			// to the displays together with this decoded configuration.
			var read = (MultiloggerReadConfResponseData)RunOperation(OpType.ReadConf, ReadConfigurationProcess.CreateRequest(ReadConfigurationProcess.CONFIGURATION_SECTIONS));
			var configuration = new ConfigurationMultiLogger();
			ConfigurationBuilderError error;
			// A decoding failure throws, and the process ends as stopped by error before any data
			// is read.
			if (!new ConfigurationBuilderMultilogger().Decode(read.ConfData, 0, configuration, ReadConfigurationProcess.CONFIGURATION_SECTIONS, null, out error))
				throw new Exception(string.Format("Decoding of configuration failed: {0}", error));
			while (!IsStopping)
			{
				// The deadline is set before the read, so the read's own time counts inside the
				// interval. The setting is read on every cycle, and any value below 1 becomes 1 s.
				// For example, 5 starts a read every 5 s unless a read takes longer; 0 gives 1 s.
				DateTime next = DateTime.Now.AddSeconds(Math.Max((int)Containers.ProgramSettingsContainer.ProgramSettings.Display.DefaultRefreshInterval, 1));
				var data = (MultiloggerReadCurrentMeasuredDataResponseData)RunOperation(OpType.ReadCurrentMeasuredData, new MultiloggerRequestData());
				EventHandler handler = newDisplayData;
				if (handler != null)
					handler(this, new DisplayProccesEventArgs(configuration, data));
				// Sleeps in 100 ms steps, so a Stop ends the wait within about 100 ms.
				while (!IsStopping && DateTime.Now < next)
					Thread.Sleep(100);
			}
			// Work treats a null result as stopped, so this process always ends through
			// StoppedEvent, never CompletedEvent.
			return null;
		}
	}

	/// <summary>Downloads the records in the data memory</summary>
	public class DownloadRecordsProcces : ProgressPercentProcess
	{
		public DownloadRecordsProcces(DeviceViewModel vm) : base(vm) { }

		protected override ProccesCompletedEventArg Run()
		{
			return new ProccesCompletedEventArg(RunOperation(OpType.ReadRecordInDataMemory, new MultiloggerRequestData()));
		}
	}

	/// <summary>Erases the data memory</summary>
	public class QuickEraseDataMemoryProcces : Process
	{
		public QuickEraseDataMemoryProcces(DeviceViewModel vm) : base(vm) { }

		protected override ProccesCompletedEventArg Run()
		{
			return new ProccesCompletedEventArg(RunOperation(OpType.EraseRecordInDataMemory, new MultiloggerRequestData()));
		}
	}

	/// <summary>Base of the alarm and counter commands; the PIN is the device's deactivation PIN</summary>
	public abstract class SingleOperationProcess : Process
	{
		private readonly OpType opType;

		protected SingleOperationProcess(DeviceViewModel vm, OpType opType) : base(vm)
		{
			this.opType = opType;
		}

		/// <summary>
		/// Gives 0 when the device info is not a ConfigurationMultiLogger.
		/// </summary>
		protected ushort DeactPin
		{
			get
			{
				var conf = DeviceVM.DeviceInfoData as ConfigurationMultiLogger;
				return conf != null ? conf.DeactPIN : (ushort)0;
			}
		}

		protected abstract OpRequestData CreateRequest();

		protected override ProccesCompletedEventArg Run()
		{
			return new ProccesCompletedEventArg(RunOperation(opType, CreateRequest()));
		}
	}

	public class MuteAlarmProcess : SingleOperationProcess
	{
		public MuteAlarmProcess(DeviceViewModel vm) : base(vm, OpType.DeactAlarms) { }

		protected override OpRequestData CreateRequest()
		{
			return new MultiloggerDeactAlarmsRequestData { Switch = DeactAlarmSwitchEnum.Mute, Pin = DeactPin };
		}
	}

	public class DeactivateAlarmMemoryProcess : SingleOperationProcess
	{
		public DeactivateAlarmMemoryProcess(DeviceViewModel vm) : base(vm, OpType.DeactAlarms) { }

		protected override OpRequestData CreateRequest()
		{
			return new MultiloggerDeactAlarmsRequestData { Switch = DeactAlarmSwitchEnum.EraseAlarmsMem, Pin = DeactPin };
		}
	}

	public class ClearCounterProcces : SingleOperationProcess
	{
		public ClearCounterProcces(DeviceViewModel vm) : base(vm, OpType.ClearCounterAndMinMaxValues) { }

		protected override OpRequestData CreateRequest()
		{
			// All 16 mask bits are false, so no channel's min and max values are selected here.
			return new MultiloggerClearCounterAndMinMaxValuesRequestData { Switch = ClearCounterAndMinMaxSwitchEnum.ClearCounter, ClearMinMaxChannelsMask = new BitArray(16) };
		}
	}

	public class ClearAllMinMaxValuesProcces : SingleOperationProcess
	{
		public ClearAllMinMaxValuesProcces(DeviceViewModel vm) : base(vm, OpType.ClearCounterAndMinMaxValues) { }

		protected override OpRequestData CreateRequest()
		{
			// All 16 mask bits are set, so every channel's min and max values are selected.
			return new MultiloggerClearCounterAndMinMaxValuesRequestData { Switch = ClearCounterAndMinMaxSwitchEnum.ClearMinMaxValues, ClearMinMaxChannelsMask = new BitArray(16, true) };
		}
	}
}
