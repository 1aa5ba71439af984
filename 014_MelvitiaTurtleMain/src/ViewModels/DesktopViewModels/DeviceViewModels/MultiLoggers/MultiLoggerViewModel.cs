/*
 * Keeps the desktop state of one multilogger device and runs its device operations through process
 * objects whose completed or stopped events drive the next step. GetDeviceState starts a ping; on
 * success the polled status words are decoded into alarm, logging and editing flags, and the
 * device info is read again when none is held or the device reports a different configuration
 * number. On ping failure the device is looked for by serial number, on the network detector and
 * then among USB devices, and polling restarts on a new connection when one matches.
 * IsGettingDeviceState is the guard shared by this chain, and DeviceInfoData, once read, feeds the
 * PIN checks, the visibility properties and the model name. Configuration editing goes through
 * download, edit-mode dialogs and an encoded write, while display, record-saving and command
 * members hand data to other processes and post results to the notification centre.
 */
namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Threading;

	using Melvitia.Types;
	using Melvitia.Turtle.Main.CommToService;
	using Melvitia.Turtle.Main.CommToService.Operations;
	using Melvitia.Turtle.Main.Models;
	using Melvitia.Turtle.Main.Models.MultiLoggers;
	using Melvitia.Turtle.Main.Containers;
	using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
	using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
	using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
	using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
	using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels.MultiLoggers;
	using Melvitia.Turtle.Main.CommToService.Processes;
	using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
	using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.MultiLoggers;
	using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;

	using Melvitia.CommService.Common.OperationThreads.Multilogger;
	using Melvitia.CommService.Common.OperationThreads;
	using Melvitia.CommService.Common;
	using Melvitia.CommunicationLibrary.DeviceIdentification;
	using Melvitia.Configuration.Types;
	using Melvitia.Configuration.Types.Multilogger;
	using Melvitia.Configuration.ConfigurationGUI.ViewModels;
	using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger;
	using Melvitia.Configuration.ConfigurationGUI;
	using Melvitia.Configuration.Builder.Multilogger;
	using Melvitia.Display;
	using EvdaVan;
	using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
	using Melvitia.MSXUtils;
	using Melvitia.Exceptions;

	using Melvitia.Display.Models;
	using Melvitia.XPortInterfaceDataTypes;

	using EvdaVan.ConvertUtils;
	using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

	/// <summary>
	/// MultiLoggerViewModel class is for MultiLogger
	/// </summary>
	public class MultiLoggerViewModel : DeviceWithDisplayAndRecordsViewModel
	{
		#region Fields
		/// <summary>
		/// The six alarm flags from here to isOnAnyChannelAlarm are set from the polled status in
		/// pingProcess_CompletedEvent, and only these six make up IsAlarm.
		/// </summary>
		private bool isMeasuredErrorAlarm;
		private bool isExternalPowerAlarm;
		private bool isConfigurationAlarm;
		private bool isMemoryLimitAlarm;
		private bool isSelftestErrorAlarm;
		private bool isOnAnyChannelAlarm;
		/// <summary>
		/// Acoustic alarm and alarm output come from bits 15 and 14 of the status word and are
		/// shown on their own, outside IsAlarm.
		/// </summary>
		private bool isAcousticAlarm;
		private bool isAlarmOut;
		/// <summary>
		/// The three editing flags mirror bits 0, 1 and 2 of SetupAct on each successful poll.
		/// </summary>
		private bool editingConfKeyboard;
		private bool editingConfSW;
		private bool editingConfWeb;
		/// <summary>
		/// True from the start of ClearCounter until its process completes or stops.
		/// </summary>
		private bool clearingCounter;
		private float internalTemperature;
		/// <summary>
		/// Holds the polled BattProc value rounded down to a multiple of 10; see the BatteryVoltage
		/// setter for when it changes.
		/// </summary>
		private byte batteryVoltage;
		#endregion 

		#region Properties
		public bool IsOnAnyChannelAlarm
		{
			get { return this.isOnAnyChannelAlarm; }
			set
			{
				if (this.isOnAnyChannelAlarm != value)
				{
					this.isOnAnyChannelAlarm = value;
					this.OnPropertyChanged("IsOnAnyChannelAlarm");
					// IsAlarm is computed and has no backing field, so each of the six alarm
					// setters raises its change too; without this, bindings to IsAlarm would not
					// refresh when a single flag changes.
					this.OnPropertyChanged("IsAlarm");
				}
			}
		}

		public bool IsMemoryLimitAlarm
		{
			get { return this.isMemoryLimitAlarm; }
			set
			{
				if (this.isMemoryLimitAlarm != value)
				{
					this.isMemoryLimitAlarm = value;
					this.OnPropertyChanged("IsMemoryLimitAlarm");
					this.OnPropertyChanged("IsAlarm");
				}
			}
		}

		public bool IsConfigurationAlarm
		{
			get { return this.isConfigurationAlarm; }
			set
			{
				if (this.isConfigurationAlarm != value)
				{
					this.isConfigurationAlarm = value;
					this.OnPropertyChanged("IsConfigurationAlarm");
					this.OnPropertyChanged("IsAlarm");
				}
			}
		}

		public bool IsExternalPowerAlarm
		{
			get { return this.isExternalPowerAlarm; }
			set
			{
				if (this.isExternalPowerAlarm != value)
				{
					this.isExternalPowerAlarm = value;
					this.OnPropertyChanged("IsExternalPowerAlarm");
					this.OnPropertyChanged("IsAlarm");
				}
			}
		}

		public bool IsMeasuredErrorAlarm
		{
			get { return this.isMeasuredErrorAlarm; }
			set
			{
				if (this.isMeasuredErrorAlarm != value)
				{
					this.isMeasuredErrorAlarm = value;
					this.OnPropertyChanged("IsMeasuredErrorAlarm");
					this.OnPropertyChanged("IsAlarm");
				}
			}
		}

		public bool IsSelftestErrorAlarm
		{
			get { return this.isSelftestErrorAlarm; }
			set
			{
				if (this.isSelftestErrorAlarm != value)
				{
					this.isSelftestErrorAlarm = value;
					this.OnPropertyChanged("IsSelftestErrorAlarm");
					this.OnPropertyChanged("IsAlarm");
				}
			}
		}

		/// <summary>
		/// True when any of the six alarm flags is set; for example only a memory limit alarm (bit
		/// 13) still makes this true, while an acoustic alarm alone does not.
		/// </summary>
		public bool IsAlarm
		{
			get
			{
				return
					this.isOnAnyChannelAlarm ||
					this.isMeasuredErrorAlarm ||
					this.isExternalPowerAlarm ||
					this.isConfigurationAlarm ||
					this.isMemoryLimitAlarm ||
					this.isSelftestErrorAlarm;
			}
		}

		public bool IsAcousticAlarm
		{
			get { return this.isAcousticAlarm; }
			set
			{
				if (this.isAcousticAlarm != value)
				{
					this.isAcousticAlarm = value;
					this.OnPropertyChanged("IsAcousticAlarm");
				}
			}
		}

		public bool IsAlarmOut
		{
			get { return this.isAlarmOut; }
			set
			{
				if (this.isAlarmOut != value)
				{
					this.isAlarmOut = value;
					this.OnPropertyChanged("IsAlarmOut");
				}
			}
		}

		public byte BatteryVoltage
		{
			get { return this.batteryVoltage; }
			set
			{
				// The difference is taken as int, so a new value above the stored one gives a
				// negative number instead of wrapping around as a byte would.
				int diff = this.batteryVoltage - value;
				// The value is taken only when it moves more than 4 from the stored one, or when
				// it is exactly 0 or 100, so small swings between polls do not repaint the view.
				if ((Math.Abs(diff) > 4) || (value == 0) | (value == 100))
				{
					// Integer division drops the units digit: stored 60 and new 63 gives |−3| ≤ 4
					// and is ignored, while new 47 gives 13 and is stored as 40; 100 is stored as
					// 100.
					this.batteryVoltage = (byte)(value / 10 * 10);
					this.OnPropertyChanged("BatteryVoltage");
				}
			}
		}

		public float InternalTemperature
		{
			get { return this.internalTemperature; }
			set
			{
				// Exact float comparison, so any change in the decoded temperature raises the
				// notification.
				if (this.internalTemperature != value)
				{
					this.internalTemperature = value;
					this.OnPropertyChanged("InternalTemperature");
				}
			}
		}

		public bool EditingConfKeyboard
		{
			get { return this.editingConfKeyboard; }
			set
			{
				if (this.editingConfKeyboard != value)
				{
					this.editingConfKeyboard = value;
					this.OnPropertyChanged("EditingConfKeyboard");
				}
			}
		}

		public bool EditingConfSW
		{
			get { return this.editingConfSW; }
			set
			{
				if (this.editingConfSW != value)
				{
					this.editingConfSW = value;
					this.OnPropertyChanged("EditingConfSW");
				}
			}
		}

		public bool EditingConfWeb
		{
			get { return this.editingConfWeb; }
			set
			{
				if (this.editingConfWeb != value)
				{
					this.editingConfWeb = value;
					this.OnPropertyChanged("EditingConfWeb");
				}
			}
		}

		public bool ClearingCounter
		{
			get { return this.clearingCounter; }
			set
			{
				// Returning early keeps repeated sets to the same value from raising the
				// notification.
				if (this.clearingCounter == value)
					return;
				this.clearingCounter = value;

				this.OnPropertyChanged("ClearingCounter");
			}
		}

		public bool HasCounter
		{
			// False until device info has been read; otherwise ConfUtils decides from the read
			// configuration, and WasRefreshedDeviceInfoData raises the change when it is replaced.
			get { return this.DeviceInfoData == null ? false : ConfUtils.MultiloggerHasCounter(this.DeviceInfoData as ConfigurationMultiLogger); }
		}

		public bool IsVisbleDeactivate
		{
			// Like HasCounter, this and IsVisbleMute are false before device info exists and are
			// re-notified from WasRefreshedDeviceInfoData.
			get { return this.DeviceInfoData == null ? false : ConfUtils.IsMultiloggerVisbleDeactivate(this.DeviceInfoData as ConfigurationMultiLogger); }
		}

		public bool IsVisbleMute
		{
			get { return this.DeviceInfoData == null ? false : ConfUtils.IsMultiloggerVisbleMute(this.DeviceInfoData as ConfigurationMultiLogger); }
		}

		public ConfigurationMultiLogger ConfigurationDataMultiLogger
		{
			// ConfigurationData is the copy edited in the configuration tab, while DeviceInfoData
			// is the copy read during polling; both casts give null when the object is of another
			// type.
			get { return this.ConfigurationData as ConfigurationMultiLogger; }
		}

		public ConfigurationMultiLogger DeviceInfoMultiLogger
		{
			get { return this.DeviceInfoData as ConfigurationMultiLogger; }
		}

		/// <summary>
		/// Gets type of device for associate property with device models
		/// </summary>
		public override Melvitia.Types.DevType Type
		{
			get { return Melvitia.Types.DevType.XPORT_MULTILOGGER; }
		}

		/// <summary>
		/// Gets device model
		/// </summary>
		public override string Model
		{
			// Empty until device info has been read from the device.
			get { return this.DeviceInfoMultiLogger == null ? "" : this.DeviceInfoMultiLogger.Model; }
		}

		/// <summary>
		/// Gets display view model
		/// </summary>
		public MultiLoggerDisplayViewModel MultiLoggerDisplayViewModel
		{
			get
			{

				// Searches all open displays each time it is read and returns the first one owned
				// by this instance; null when none exists or the one found is not a
				// MultiLoggerDisplayViewModel.
				return
					ManageDeviceViewModelContainer.Instance.Displays.GetDisplays().FirstOrDefault(w =>
						w.OwnerDeviceViewModel == this
						) as MultiLoggerDisplayViewModel;
			}
		}


		#endregion

		#region Constructors
		public MultiLoggerViewModel(DeviceIdent deviceIdent)
			: base(deviceIdent)
		{
			// Setup runs in the constructor, so the Home tab and the commands exist before any
			// binding reads them.
			initialize();
		}
		#endregion

		#region Inicialization
		private void initialize()
		{
			this.clearingCounter = false;
			// A default description is built from the device type and the connection interface
			// only when none is set; reading device info later replaces it with the device's own
			// description.
			if ((this.Desc == "") || (this.Desc == null))
			{
				this.Desc = this.Type.ToString() + ", " + this.CommunicationIdent.ConnIdent.IntfToString();
			}

			// An empty configuration is set up front, so ConfigurationDataMultiLogger is not null
			// before the first download.
			this.ConfigurationData = new ConfigurationMultiLogger();

			// The Home tab cannot be closed; the command handlers look it up by type to show their
			// PIN and confirmation dialogs on it.
			this.AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl())
			{
				HeaderTitle = "Device home",
				CanClose = false,
				IsSelected = true
			});

			this.initCommands();
		}

		#endregion

		#region Commands

		/// <summary>Runs the action, after the PIN2 dialog when the device sets PIN2 authentication</summary>
		private void withPIN2(Action action)
		{
			// Precondition: DeviceInfoData must already hold a ConfigurationMultiLogger from
			// polling, otherwise this member access throws before any dialog appears.
			if ((this.DeviceInfoData as ConfigurationMultiLogger).DeactPINProtection)
			{
				TabItemViewModel desktop = this.GetDesktopByType(DesktopItemTypeEnum.Home);
				// The dialog is given DeactPIN and two callbacks: the first does nothing and the
				// second runs the action.
				desktop.Dialog = new PINDialogViewModel("PIN2 authentication", "Device has set PIN2 authentication.", (this.DeviceInfoData as ConfigurationMultiLogger).DeactPIN, o1 => { return; }, o1 => { action(); });
			}
			else
			{
				action();
			}
		}

		private void initCommands()
		{
			// Mute, memory alarm deactivation and min/max reset are guarded by the PIN2 check
			// above, while clearing the counter and erasing records use the PIN1 check below.
			MuteCommand = new RelayCommand(o => this.withPIN2(this.Mute));

			DeactivateMemoryAlarmCommand = new RelayCommand(o => this.withPIN2(this.DeactivateMemoryAlarm));

			ClearCounterCommand = new RelayCommand(o =>
				{
					// With PIN1 protection set, the PIN dialog against MenuPIN is the only step
					// before clearing; without it a yes/no confirmation is shown, whose first
					// callback clears and second does nothing.
					if ((this.DeviceInfoData as ConfigurationMultiLogger).DeviceConfPINProtection)
					{
						TabItemViewModel desktop = this.GetDesktopByType(DesktopItemTypeEnum.Home);
						desktop.Dialog = new PINDialogViewModel("PIN1 authentication", "Device has set PIN1 authentication.", (this.DeviceInfoData as ConfigurationMultiLogger).MenuPIN, o1 => { return; }, o2 => { this.ClearCounter(); });
					}
					else
					{
						TabItemViewModel desktop = this.GetDesktopByType(DesktopItemTypeEnum.Home);
						desktop.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNo, "Clear counter", "Do you want to clear counter?", o1 => { this.ClearCounter(); }, o2 => { return; });
					}
				});

			ResetMinMaxValuesCommand = new RelayCommand(o => this.withPIN2(this.ResetMinMaxValues));

			EraseRecordsCommand = new RelayCommand(o =>
				{
					// Same two-way choice as for the counter: the PIN1 dialog against MenuPIN when
					// protection is set, otherwise a yes/no confirmation whose first callback
					// erases.
					if ((this.DeviceInfoData as ConfigurationMultiLogger).DeviceConfPINProtection)
					{
						TabItemViewModel desktop = this.GetDesktopByType(DesktopItemTypeEnum.Home);
						desktop.Dialog = new PINDialogViewModel("PIN1 authentication", "Device has set PIN1 authentication.", (this.DeviceInfoData as ConfigurationMultiLogger).MenuPIN, o1 => { return; }, o2 => { this.EraseRecords(); });
					}
					else
					{
						TabItemViewModel desktop = this.GetDesktopByType(DesktopItemTypeEnum.Home);
						desktop.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNo, "Erase record", "Do you want to erase record?", o1 => { this.EraseRecords(); }, o2 => {return;});
					}
				});
		}
		#endregion

		#region Command Properties

		/// <summary>
		/// Gets alarm mute command
		/// </summary>
		public ICommand MuteCommand { get; private set; }

		/// <summary>
		/// Gets deactivate memory alarm command
		/// </summary>
		public ICommand DeactivateMemoryAlarmCommand { get; private set; }

		/// <summary>
		/// Gets clear counter command
		/// </summary>
		public ICommand ClearCounterCommand { get; private set; }

		/// <summary>
		/// Gets reset min and max values command
		/// </summary>
		public ICommand ResetMinMaxValuesCommand { get; private set; }


		#endregion

		#region Device Method

		public override void GetDeviceState()
		{
			// The guard stops a second poll from starting while one is running; every final path
			// in the ping and device-info handlers clears it.
			if (this.IsGettingDeviceState)
				return;
			this.IsGettingDeviceState = true;
			var pingProcess = new PingProcess(this);
			// Handlers are attached before Start, so an outcome raised during Start still reaches
			// them.
			pingProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(this.pingProcess_StoppedEvent);
			pingProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(this.pingProcess_CompletedEvent);
			pingProcess.Start();
		}

		/// <summary>
		/// Runs when the ping did not complete and tries to find the device again by serial number;
		/// on every path without a match the device ends disconnected.
		/// </summary>
		private void pingProcess_StoppedEvent(object source, ProccesStoppedEventArg e)
		{
			// Without a known serial number or a detector there is nothing to look up, and control
			// falls to the disconnection at the end.
			if (this.SerialNumber != null && CommSerClientSingleton.Detector != null)
			{
				Command0x4EItem commandItem;

				if (CommSerClientSingleton.Detector.GetDeviceBySN(this.SerialNumber.Value, out commandItem))
				{

					// Builds the address the detector last saw for this serial number, using an
					// empty address or port 0 where the entry has none.
					ConnectionIdentTCPIP currentCommunicationIdent = new ConnectionIdentTCPIP()
					{
						Address = commandItem.IPAddress == null ? "" : commandItem.IPAddress.ToString(),
						Port = (int)(commandItem.Port == null ? 0 : commandItem.Port)
					};

					// State 2 with a different interface moves the connection there and polls
					// again; state 2 at the same interface falls through to the final else and is
					// logged as unavailable.
					if (commandItem.State == 2 && !currentCommunicationIdent.EqualsIntf(this.CommunicationIdent.ConnIdent))
					{
						this.Logging("Automaticly Change connection settings from: " + this.CommunicationIdent.ConnIdent.IntfToString() + " to: " + currentCommunicationIdent.IntfToString());

						this.CommunicationIdent.ConnIdent = currentCommunicationIdent;
						this.OnPropertyChanged("ConnectionTypeToString");
						// The guard is cleared first, otherwise the following GetDeviceState call
						// would return at once.
						this.IsGettingDeviceState = false;
						this.GetDeviceState();
					}
					else if (commandItem.State == 1)
					{
						// State 1: each USB device known to the service is pinged in turn to find
						// one with this serial number.
						try
						{
							List<DeviceIdent> usbDevices = CommSerClientSingleton.Client.GetUSBDevices(); // Connect to service and get devices previously connected to USB
							foreach (DeviceIdent deviceIdentItem in usbDevices)
							{
								MultiLoggerViewModel newML = null;
								if (TurtleConsts.Instance.SupportedDevices.HasFlag(deviceIdentItem.DevType))
								{
									// The temporary view model is built on the UI dispatcher
									// because its setup creates the Home panel view; Invoke blocks
									// until newML exists.
									Application.Current.Dispatcher.Invoke(new Action(() => { newML = new MultiLoggerViewModel(deviceIdentItem); })); // new DeviceViewModel
									var pingOperation = new PingOperation(newML);   // New operation for ping
									pingOperation.Start();  // Wait for ending
									if (pingOperation.IsDone && !pingOperation.IsError && !pingOperation.IsCancel)
									{
										MultiloggerPingResponseData data = pingOperation.ResultData as MultiloggerPingResponseData;
										// A match adopts that device's connection ident and
										// restarts polling; the return skips the disconnection
										// below.
										if (this.SerialNumber == data.SerialNumber)
										{
											this.Logging("Automaticly Change connection settings from: " + this.CommunicationIdent.ConnIdent.IntfToString() + " to: " + deviceIdentItem.ConnIdent.IntfToString());
											this.CommunicationIdent.ConnIdent = deviceIdentItem.ConnIdent;
											this.OnPropertyChanged("ConnectionTypeToString");
											this.IsGettingDeviceState = false;
											this.GetDeviceState();
											return;
										}
									}
								}
							}
							// Reached when no supported USB device answered with this serial
							// number.
							this.IsGettingDeviceState = false;
							this.IsConnect = false;
						}
						catch (Exception)
						{
							// Any exception while listing or pinging USB devices also ends the
							// poll as disconnected.
							this.IsGettingDeviceState = false;
							this.IsConnect = false;
						}
					}
					else
					{
						this.Logging("Device with SN: " + this.SerialNumber + " is founded on ethernet but unavailable. State: " + commandItem.State);
						this.IsGettingDeviceState = false;
						this.IsConnect = false;
					}
					// Once the detector knew the serial number, the branches above have already
					// set the final state, so the fallback below is skipped.
					return;
				}
			}
			this.IsGettingDeviceState = false;
			this.IsConnect = false;
			return;
		}

		private void pingProcess_CompletedEvent(object source, ProccesCompletedEventArg e)
		{
			PingProcess.PingProccesCompletedEventArg pingProccesData = e as PingProcess.PingProccesCompletedEventArg;
			MultiloggerReadCurrentDevStatesResponseData currentStates = pingProccesData.ResponseData as MultiloggerReadCurrentDevStatesResponseData;

			// Firmware values are taken only when the ping started a new communication session and
			// are reused in GetMultiloggerConfiguration.
			if (pingProccesData.IsNewStartComm)
			{
				this.FW = pingProccesData.FW;
				this.Fwx.Data = pingProccesData.FWx;
			}

			// AState bits: 7 logging, 8 RTC low voltage, 9 external power, 10 self-test, 11
			// measured error, 12 configuration, 13 memory limit, 14 alarm output, 15 acoustic.
			ushort state = currentStates.AState;
			this.IsRTCLowVoltage = Numerics.GetBit(state, 8);
			// The device time from ATime is passed together with the local time at which it was
			// received.
			this.ActualizeTime(DateTimeUtils.BytesToDateTime(currentStates.ATime, 0), DateTime.Now);
			this.IsLogging = Numerics.GetBit(state, 7);
			// SetupAct bit 3 marks record reading; bits 0 to 2 are the editing sources set below.
			this.ReadingRecord = Numerics.GetBit(currentStates.SetupAct, 3);
			this.RamOccupation = currentStates.RamOccP;
			// A channel alarm is any nonzero 16-bit word read from the first two bytes of Alarm1
			// or Alarm2, in the machine's byte order.
			this.IsOnAnyChannelAlarm = (BitConverter.ToUInt16(currentStates.Alarm1, 0) != 0 || BitConverter.ToUInt16(currentStates.Alarm2, 0) != 0);
			this.IsExternalPowerAlarm = Numerics.GetBit(state, 9);
			this.IsSelftestErrorAlarm = Numerics.GetBit(state, 10);
			this.IsMeasuredErrorAlarm = Numerics.GetBit(state, 11);
			this.IsConfigurationAlarm = Numerics.GetBit(state, 12);
			this.IsMemoryLimitAlarm = Numerics.GetBit(state, 13);
			this.IsAcousticAlarm = Numerics.GetBit(state, 15);
			this.IsAlarmOut = Numerics.GetBit(state, 14);
			this.BatteryVoltage = currentStates.BattProc;
			float internalTemperatureValue;
			uint internalTemperatureFlags;
			// Only the value is used; the flags returned with it are ignored.
			Numerics.BytesToFloat(currentStates.IntTemp, 0, out internalTemperatureValue, out internalTemperatureFlags);
			this.InternalTemperature = internalTemperatureValue;

			this.EditingConfKeyboard = Numerics.GetBit(currentStates.SetupAct, 0);
			this.EditingConfSW = Numerics.GetBit(currentStates.SetupAct, 1);
			this.EditingConfWeb = Numerics.GetBit(currentStates.SetupAct, 2);

			// Device info is read again when none is held or the configuration number differs, for
			// example a held ConfNumber of 5 against a polled NConf of 6; the cast assumes the
			// held object has a configuration number.
			if (this.DeviceInfoData == null || (this.DeviceInfoData as ConfigurationWithConfNumber).ConfNumber != currentStates.NConf)
			{
				var sections = EepromSectionsEnum.SerialNumber | // + serial number
					EepromSectionsEnum.DeviceConfNumber | // + conf num, compared with the polled NConf
					EepromSectionsEnum.ProductionModelCode | // + model
					EepromSectionsEnum.InputSetting | // + inputs (HasCounter)
					EepromSectionsEnum.NVParameters | // + DeactPIN, MenuPIN and their protections
					EepromSectionsEnum.DeviceDescription; // + description

				// The guard stays set until this read completes or stops, so the poll counts as
				// running until device info is stored.
				var readDeviceInfoProcess = new ReadConfigurationProcess(this, sections);
				readDeviceInfoProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(this.readDeviceInfoProcess_StoppedEvent);
				readDeviceInfoProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(this.readDeviceInfoProcess_CompletedEvent);
				readDeviceInfoProcess.Start();
			}
			else
			{
				// With matching device info the poll ends here and the device counts as connected.
				this.IsGettingDeviceState = false;
				this.IsConnect = true;
			}
		}

		private void readDeviceInfoProcess_CompletedEvent(object source, ProccesCompletedEventArg e)
		{
			this.IsGettingDeviceState = false;
			this.IsConnect = true;
			// Device info is replaced first, so the description and serial number below come from
			// the new read.
			this.DeviceInfoData = GetMultiloggerConfiguration(e as ReadConfigurationProcess.ReadConfogurationProccesCompletedEventArg);
			this.Desc = this.DeviceInfoMultiLogger.DeviceDescription;
			// The serial number is decoded with ToBCDInt and later compared with ping replies and
			// custom display settings.
			this.SerialNumber = this.DeviceInfoMultiLogger.SerialNumber.ToBCDInt();
		}

		private void readDeviceInfoProcess_StoppedEvent(object source, ProccesStoppedEventArg e)
		{
			this.IsGettingDeviceState = false;
			this.IsConnect = false;
		}

		/// <summary>
		/// Shared by the device-info read, the configuration download and the custom-display
		/// channel read; only the sections listed in the event args are decoded, starting at offset
		/// 0 of ConfData.
		/// </summary>
		private ConfigurationMultiLogger GetMultiloggerConfiguration(ReadConfigurationProcess.ReadConfogurationProccesCompletedEventArg readConfigurationProcessData)
		{
			var deviceConfigurationData = new ConfigurationMultiLogger();
			var builder = new ConfigurationBuilderMultilogger();
			MultiloggerReadConfResponseData data = readConfigurationProcessData.ResponseData as MultiloggerReadConfResponseData;

			builder.Decode(
				data.ConfData,
				0,
				deviceConfigurationData,
				readConfigurationProcessData.Sections,
				data.DtDevice,
				data.DtCommService,
				data.LowVoltageDetect);
			// Firmware is taken from the last ping that started a session, not from the
			// configuration bytes.
			deviceConfigurationData.Firmware = new FourBytesType { Data = this.FW };

			// XPort firmware is replaced only when the ping reported FWx data, otherwise the
			// decoded value stays.
			if (this.Fwx.Data != null)
			{
				deviceConfigurationData.XPort.Firmware = this.Fwx;
			}

			return deviceConfigurationData;
		}

		#endregion

		#region Downloading Configuration

		internal override void InitDownloadConfiguraionProcess()
		{
			// The download reads the full CONFIGURATION_SECTIONS, the same set that
			// WriteConfigurationData encodes.
			this.downloadConfigurationProcess = new ReadConfigurationProcess(this, ReadConfigurationProcess.CONFIGURATION_SECTIONS);
		}

		internal override ProccesCompletedEventArg GetEventArgsFromStartEdit(ProcessStartEditModeCompletedEventArgs eventArgs)
		{
			// Wraps the start-edit-mode response in the same event args type as a download, so
			// DownloadConfigurationCompleted handles both the same way.
			return new ReadConfigurationProcess.ReadConfogurationProccesCompletedEventArg(eventArgs.ResponseData, ReadConfigurationProcess.CONFIGURATION_SECTIONS);
		}

		internal override void DownloadConfigurationCompleted(ProccesCompletedEventArg processData, TabItemViewModel confTab)
		{
			ReadConfigurationProcess.ReadConfogurationProccesCompletedEventArg readConfigurationProcessData = processData as ReadConfigurationProcess.ReadConfogurationProccesCompletedEventArg;

			// The decoded data becomes the editable ConfigurationData; DeviceInfoData is left
			// untouched, so the PIN checks below still use the polled device info.
			this.ConfigurationData = this.GetMultiloggerConfiguration(readConfigurationProcessData);
			this.Configuration = new MultiLoggerConfigurationGUIController(this.ConfigurationDataMultiLogger, Application.Current.Dispatcher, ProgramSettingsContainer.ProgramSettings.Config.EditModeTimeout);

			this.Configuration.MainViewModel.ChangeTimeoutEvent += Configuration_MainViewModel_ChangeTimeoutEvent;

			// The new configuration tab is selected only when Home is the current tab, so it does
			// not take the focus from another open tab.
			bool selected = this.SelectedTab.DesktopType == DesktopItemTypeEnum.Home;
			// On a repeated download the existing tab is kept and only its content is replaced
			// with the new view.
			if (confTab == null)
			{
				confTab = new SimpleTabItemViewModel(DesktopItemTypeEnum.Configuration, this.Configuration.MainView)
				{
					HeaderTitle = "Configuration",
					CanClose = true,
					IsSelected = selected
				};
				this.AddTabItem(confTab);
			}
			else
			{
				confTab.Content = this.Configuration.MainView;
			}

			MultiLoggerMenuMainVM mainViewModel = this.Configuration.MainViewModel as MultiLoggerMenuMainVM;
			// Called by the configuration GUI before edit mode: PIN1 protection asks for MenuPIN,
			// otherwise a confirmation is shown when the program setting enables it, else edit
			// mode starts at once.
			mainViewModel.IsEditModeDelegate = (yesAction, noAction) =>
			{
				if ((this.DeviceInfoData as ConfigurationMultiLogger).DeviceConfPINProtection)
				{
					// The PIN dialog gets noAction as its first callback, and the second enters
					// edit mode.
					confTab.Dialog = new PINDialogViewModel("PIN1 authentication", "Device has set PIN1 authentication.", (this.DeviceInfoData as ConfigurationMultiLogger).MenuPIN, noAction, o => { this.GoToConfigurationEditMode(yesAction, noAction); });
				}
				else
				{
					if (ProgramSettingsContainer.ProgramSettings.Config.EditModeDialogEnabled)
					{
						confTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNo, "Go to edit mode?", "Do you want to go to edit mode?", o => { this.GoToConfigurationEditMode(yesAction, noAction); }, noAction);
					}
					else
					{
						this.GoToConfigurationEditMode(yesAction, noAction);
					}
				}
			};

			// These delegates only show a dialog on the configuration tab and pass the GUI's own
			// yes and no actions through; the GUI decides when to call them.
			mainViewModel.Input_Init_RemoveExistChannelsDelegate =
				(yesAction, noAction) =>
				{
					confTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNo, "Change the current settings?", "These changes will delete / change the current settings measurands.\nDo you want to continue?", yesAction, noAction);
				};

			mainViewModel.Input_Init_RemoveChannelIsInCalculatedDelegate =
				(yesAction, noAction) =>
				{
					confTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNo, "Dependence on computed measurands?", "These changes will remove dependents computed measurands.\nDo you want to continue?", yesAction, noAction);
				};

			mainViewModel.Input_RemoveChannelDelegate =
				(yesAction, noAction) =>
				{
					confTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNo, "Remove measurand?", "Do you want to remove this measurand?", yesAction, noAction);
				};

			mainViewModel.Input_ClearChannelsDelegate =
				(yesAction, noAction) =>
				{
					confTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNo, "Remove all measurands?", "Do you want to remove all measurands of this input?", yesAction, noAction);
				};

			mainViewModel.Input_ClearChannelsWhenRecordControlledByBinaryDelegate =
				o =>
				{
					// This one has no choice to make, so it shows an OK-only dialog.
					confTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.Ok, "Record is controlled by this input", "Cannot erase this input. Becuase record is controlled by this input.");
				};

			mainViewModel.Input_Init_LotOfChannels = o =>
				{
					// The argument is the requested number of quantities, shown in the message
					// against the limit of 16.
					confTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.Ok, "Device supports maximum 16 quantities (channels).", "Cannot initializate more then 16 quantities (channels). Initialization " + o.ToString() + " quantities is not possible.");
				};


			// Cancelling just closes the configuration tab; nothing is written.
			this.Configuration.MainViewModel.CancelChanges = () => { this.RemoveTabItem(confTab); };
			this.Configuration.MainViewModel.ApplyConfigurationChanges =
				o =>
				{
					// Whether the clock was edited is read before the branches, because it both
					// forces the record dialog and is passed on as the RTC write flag.
					bool timeChanged = this.ConfigurationDataMultiLogger.IsTimeChanged;
					if ((this.DeviceInfoData as ConfigurationMultiLogger).ConfSavedInRecord)
					{
						// Records are kept only when the device stores its configuration in the
						// record, the record write method is unchanged and the time is unchanged;
						// for example ConfSavedInRecord true with the same method and no time
						// change writes with all three flags false.
						if ((this.DeviceInfoData as ConfigurationMultiLogger).RecordWriteMethod == this.ConfigurationDataMultiLogger.RecordWriteMethod && !timeChanged)
						{
							this.WriteConfigurationData(confTab, false, false, false);
						}
						else
						{
							this.MustDeleteRecord(confTab, timeChanged);
						}
					}
					else
					{
						// Without the configuration saved in the record, the user is always asked
						// what to do with the records.
						this.MustDeleteRecord(confTab, timeChanged);
					}
				};
		}

		private void Configuration_MainViewModel_ChangeTimeoutEvent(object sender, EventArgs e)
		{
			TabItemViewModel confTab = this.GetDesktopByType(DesktopItemTypeEnum.Configuration);
			// The dialog closes itself after EditModeExitDialogTimeout; its first callback
			// restarts the edit timeout and the second closes the configuration tab.
			confTab.Dialog = new TimeoutDialogViewModel(
				"Can't be active.",
				"No value was changed for " + ProgramSettingsContainer.ProgramSettings.Config.EditModeTimeout + " min. Do you want to continue editing?",
				ProgramSettingsContainer.ProgramSettings.Config.EditModeExitDialogTimeout,
				o => { this.Configuration.MainViewModel.InitChangeTimeout(ProgramSettingsContainer.ProgramSettings.Config.EditModeTimeout); },
				o => { this.RemoveTabItem(confTab); });
		}

		private void MustDeleteRecord(TabItemViewModel confTab, bool writeTime)
		{
			// Three choices: the first writes and deletes the records, the second reads them
			// before deleting, the third does nothing and leaves the tab open.
			confTab.Dialog = new MustDeleteRecordDialogViewModel(
				o1 =>
				{
					this.WriteConfigurationData(confTab, false, true, writeTime);
				},
				o1 =>
				{
					this.WriteConfigurationData(confTab, true, true, writeTime);
				},
				o1 =>
				{
					return;
				});
		}

		private void WriteConfigurationData(TabItemViewModel confTab, bool readMeasuredDataRequested, bool deleteMeasuredDataRequested, bool writeTime)
		{

			var builder = new ConfigurationBuilderMultilogger();
			// The 64 KiB buffer is filled from offset 0 by Encode, and PagesMask built from the
			// same sections tells which pages of it carry data.
			byte[] data = new byte[65536];
			var sections = ReadConfigurationProcess.CONFIGURATION_SECTIONS;
			// CONFIGURATION_SECTIONS matches what the download read, so the whole edited
			// configuration is sent.
			builder.Encode(this.ConfigurationData, data, 0, sections);
			// Create write configuration data
			MultiloggerWriteConfRequestData writeConfRequestData = new MultiloggerWriteConfRequestData()
			{
				AncestorTicket = this.writeConfigurationProcess.ActualOperation.Ticket,
				ConfData = data,
				PagesMask = EepromSectionPagesHelper.GetPageFlags(sections),
				ReadMeasuredDataRequested = readMeasuredDataRequested,
				DeleteMeasuredDataRequested = deleteMeasuredDataRequested,
				WriteToRTCRequested = false,
				WriteToRtcData = null // default value
			};
			// The RTC write is added only when the clock was edited, sending the configured device
			// time with the system time it was related to.
			if (writeTime)
			{
				writeConfRequestData.WriteToRTCRequested = true;
				writeConfRequestData.WriteToRtcData = new MultiloggerWriteToRtcRequestData
				{
					DtDevice = this.ConfigurationDataMultiLogger.TimeClock,
					DtCommService = this.ConfigurationDataMultiLogger.RelatedSystemTimeClock
				};
			}

			(this.writeConfigurationProcess as WriteConfigurationProcess).SetWriteConfData(writeConfRequestData);

			// remove edit mode tab
			this.RemoveTabItem(confTab);
		}

		internal override void InitWriteConfiguraionProcess()
		{
			// WriteConfigurationData later takes its ancestor ticket from this process's current
			// operation, so the process must be running with an operation before changes are
			// applied.
			this.writeConfigurationProcess = new WriteConfigurationProcess(this);
		}

		internal override void DownloadRecordAfterWriteConfiguration(ProccesCompletedEventArg processData)
		{
			MultiloggerWriteConfResponseData data = processData.ResponseData as MultiloggerWriteConfResponseData;
			// When the write also read the measured data, the records come in the write response
			// and go through the usual completed path.
			this.DownloadRecordsCompleted(data.ReadDataMemoryResponseData);
		}

		#endregion

		#region Display
		/// <summary>
		/// Create a new display view model
		/// </summary>
		public override DisplayViewModel GetDisplayViewModel()
		{
			return new MultiLoggerDisplayViewModel(this);
		}

		/// <summary>
		/// Create init display model for custom display settings and insert this value to appropriate property
		/// </summary>
		public override void InitSettingsDisplayModel()
		{
			// Left empty: custom display settings for this device are read from the device through
			// CustomDisplayNeedSettingsChannels instead.
			return;
		}

		/// <summary>
		/// Create a new display controller
		/// </summary>
		public override DisplayController GetDisplayController()
		{
			// The display settings carry only a configuration holding the serial number, which is
			// how displays match data to this device.
			SerialNumberType sn = new SerialNumberType();
			sn.SetData(this.SerialNumber.ToString());
			return new DisplayController(
				Application.Current.Dispatcher,
				new CommonDisplaySettingsModel(
					ProgramSettingsContainer.ProgramSettings.Display.DefaultRefreshInterval,
					ProgramSettingsContainer.ProgramSettings.Display.DefaultGraphRange,
					new ConfigurationMultiLogger() { SerialNumber = sn }
				),
				this.IsFullLicence);

		}

		/// <summary>
		/// Create a new display process
		/// </summary>
		public override IDisplayProcess GetSpecificDisplayProcess()
		{
			DisplayProcess displayProcess = new DisplayProcess(this);
			// The device's own display always listens; each custom display is added below only
			// when its device list contains this serial number.
			displayProcess.NewDisplayDataEvent += this.displayProcces_NewDisplayData;

			foreach (CustomDisplayViewModel customDisplayViewModel in ManageDeviceViewModelContainer.Instance.Displays.GetCustomDisplays()) // Add processes for custom display
			{
				List<DeviceDisplaySettingsModel> settingsDevices = (customDisplayViewModel.DisplayController.DisplaySettings as CustomDisplaySettingsModel).Devices;
				// Compares the BCD-decoded serial number of each configured device with this
				// device's serial number.
				Predicate<DeviceDisplaySettingsModel> prediacate = device => { return device.Configuration.SerialNumber.ToBCDInt() == this.SerialNumber; };
				if (settingsDevices.Exists(prediacate))
				{
					displayProcess.NewDisplayDataEvent += customDisplayViewModel.DisplayProcess_NewDisplayData;
				}
			}


			return displayProcess;
		}

		private void displayProcces_NewDisplayData(object sender, EventArgs e)
		{
			DisplayProccesEventArgs data = e as DisplayProccesEventArgs;

			// Once the display controller is gone nobody shows the data, so the sending process is
			// stopped instead of running on.
			if (this.DisplayController != null)
			{
				this.DisplayController.NewDisplayData(data.Configuration, data.CurrentMeasuredData.data);
			}
			else
			{
				((Process)sender).Stop();
			}
		}
		#endregion

		#region Display Specific
		///<summary>        
		/// MultiLogger does not saved any setting => read it.
		///<summary>
		public override void CustomDisplayNeedSettingsChannels()
		{

			// Only the numerical and boolean channel sections are read; only completion is
			// handled, so ChannelsSettings changes only when the read completes.
			var sections =
				EepromSectionsEnum.NumericalChannels |
				EepromSectionsEnum.BooleanChannels;

			var readConfigurationProcess = new ReadConfigurationProcess(this, sections);
			readConfigurationProcess.CompletedEvent += this.readConfChannelsForCustomDisplay_Completed;

			readConfigurationProcess.Start();
		}

		private void readConfChannelsForCustomDisplay_Completed(object sender, ProccesCompletedEventArg processData)
		{
			List<ChannelDisplayModel> addChannelSettingsTmpList = new List<ChannelDisplayModel>(); // readed numerical and boolean channels

			ConfigurationMultiLogger deviceConfigurationData = this.GetMultiloggerConfiguration(processData as ReadConfigurationProcess.ReadConfogurationProccesCompletedEventArg);

			foreach (var chan in deviceConfigurationData.Channels)
			{
				// Only channels that are measuring are listed, each labelled with the description
				// of its input.
				if (chan.Measuring)
				{
					addChannelSettingsTmpList.Add(new MultiLoggerChannelDisplayModel(chan, deviceConfigurationData.Inputs[(int)chan.Input].Description));
				}
			}

			//sort list by measuring position
			// collection must be sorted, because indexing in definition of controled Boolean channels
			ObservableCollection<ChannelDisplayModel> addChannelSettingsCollection = new ObservableCollection<ChannelDisplayModel>();
			// LINQ OrderBy is stable, so channels of the same input keep their configuration order
			// after sorting by InputNo.
			var sortedTmpList = addChannelSettingsTmpList.OrderBy(ch => (ch as MultiLoggerChannelDisplayModel).InputNo).ToList();
			foreach (var sortedChan in sortedTmpList)
			{
				addChannelSettingsCollection.Add(sortedChan);
			}

			// The whole collection is replaced at once instead of being filled in place.
			this.ChannelsSettings = addChannelSettingsCollection;
		}


		#endregion

		#region Records

		/// <summary>
		/// create a new download records process
		/// </summary>
		public override DownloadRecordsProcces GetDownloadRecords()
		{
			return new DownloadRecordsProcces(this);
		}

		/// <summary>
		/// Save response data in ms10 record format file
		/// </summary>
		/// <param name="responseData">Response data with records data</param>
		/// <param name="path">Saving folder</param>
		/// <returns>full path to fime</returns>
		public override string SaveToFile(IRecordsResponseData responseData, string path, int serialNumber, DateTime dateTime)
		{
			// The response must be a MultiloggerReadDataMemoryResponseData; the configuration,
			// data and device-info blocks all come from it, and the PC info block is given 0.
			MSXEntriesMultilogger entry = new MSXEntriesMultilogger(path, serialNumber, dateTime);
			entry.PCInfoBlock = new MSXBlockMultilogger(1, 0);
			entry.DevConfBlock = new MSXBlockMultilogger(1, (responseData as MultiloggerReadDataMemoryResponseData).ReadConf.ConfData);
			entry.DevDataBlock = new MSXBlockMultilogger(1, (responseData as MultiloggerReadDataMemoryResponseData).Data);
			entry.DevInfoBlock = new MSXBlockMultilogger(1, (responseData as MultiloggerReadDataMemoryResponseData).ReadConf.DeviceInfoData);

			MSXStorageMultilogger.SaveToFile(entry);

			// Returns the file name set up by the entry from the folder, serial number and date.
			return entry.FileName;
		}

		public override FileViewModel GetFileViewModel(string fileName)
		{
			return new FileViewModel(fileName, this);
		}

		#endregion

		#region Erase Records

		/// <summary>
		/// Erase records in dev
		/// </summary>
		public override void EraseRecords()
		{
			QuickEraseDataMemoryProcces quickEraseDataMemoryProcces = new QuickEraseDataMemoryProcces(this);
			// ErasingMemory stays true until the erase completes or stops; both handlers clear it.
			this.ErasingMemory = true;
			quickEraseDataMemoryProcces.CompletedEvent += this.eraseProcces_CompletedEvent;
			quickEraseDataMemoryProcces.StoppedEvent += this.eraseProcces_Stopped;
			quickEraseDataMemoryProcces.Start();
		}

		private void eraseProcces_CompletedEvent(object source, ProccesCompletedEventArg e)
		{
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.information, "Erase data was completed successfully.")
				{
					DeviceDesc = this.Desc
				});


			// The state is polled again after a successful erase, so values such as memory
			// occupation refresh.
			this.GetDeviceState();
			this.ErasingMemory = false;
		}

		private void eraseProcces_Stopped(object sender, ProccesStoppedEventArg e)
		{
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.warning, "Cannot erase data.")
				{
					Description = e.Error == null ? " " : new ExcExplorer(e.Error).UserMessage,
					DeviceDesc = this.Desc
				});


			this.ErasingMemory = false;
		}
		#endregion

		#region MultiLogger Specific
		/// <summary>
		/// Mute alarm
		/// </summary>
		public void Mute()
		{
			MuteAlarmProcess muteProcess = new MuteAlarmProcess(this);
			muteProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(this.muteProcess_Stopped);
			muteProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(this.muteProcess_CompletedEvent);
			muteProcess.Start();

		}

		private void muteProcess_CompletedEvent(object source, ProccesCompletedEventArg e)
		{
			// Polling right away lets the alarm flags reflect the muted state.
			this.GetDeviceState();
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.information, "Mute was completed successfully.")
				{
					DeviceDesc = this.Desc
				});
		}

		private void muteProcess_Stopped(object sender, ProccesStoppedEventArg e)
		{
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.warning, "Cannot mute.")
				{
					Description = e.Error == null ? " " : new ExcExplorer(e.Error).UserMessage,
					DeviceDesc = this.Desc
				});
		}

		/// <summary>
		/// Deactivate memory alarm
		/// </summary>
		public void DeactivateMemoryAlarm()
		{
			DeactivateAlarmMemoryProcess muteProcess = new DeactivateAlarmMemoryProcess(this);
			muteProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(this.deactivateAlarmMemoryProcess_Stopped);
			muteProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(this.deactivateAlarmMemoryProcess_CompletedEvent);
			muteProcess.Start();
		}

		private void deactivateAlarmMemoryProcess_CompletedEvent(object source, ProccesCompletedEventArg e)
		{
			// As with mute, the state is polled again so the memory limit alarm flag refreshes.
			this.GetDeviceState();
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.information, "Deactive alarm memory was completed successfully.")
				{
					DeviceDesc = this.Desc
				});
		}

		private void deactivateAlarmMemoryProcess_Stopped(object sender, ProccesStoppedEventArg e)
		{
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.warning, "Cannot deactive memory alarm.")
				{
					Description = e.Error == null ? " " : new ExcExplorer(e.Error).UserMessage,
					DeviceDesc = this.Desc
				});
		}

		/// <summary>
		/// Reset all min and max values
		/// </summary>
		public void ResetMinMaxValues()
		{
			ClearAllMinMaxValuesProcces resetAllMinMaxValuesProcess = new ClearAllMinMaxValuesProcces(this);
			resetAllMinMaxValuesProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(this.resetAllMinMaxValuesProcess_Stopped);
			resetAllMinMaxValuesProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(this.resetAllMinMaxValuesProcess_CompletedEvent);
			resetAllMinMaxValuesProcess.Start();
		}

		/// <summary>
		/// Unlike mute and erase, a successful reset does not poll the device state again.
		/// </summary>
		private void resetAllMinMaxValuesProcess_CompletedEvent(object source, ProccesCompletedEventArg e)
		{
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.information, "Reset all min and max values was completed successfully.")
				{
					DeviceDesc = this.Desc
				});
		}

		private void resetAllMinMaxValuesProcess_Stopped(object sender, ProccesStoppedEventArg e)
		{
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.warning, "Cannot reset all min and max values.")
				{
					Description = e.Error == null ? " " : new ExcExplorer(e.Error).UserMessage,
					DeviceDesc = this.Desc
				});
		}

		/// <summary>
		/// Clear counter
		/// </summary>
		public void ClearCounter()
		{
			ClearCounterProcces clearCounterProcces = new ClearCounterProcces(this);
			// Set before Start, so the flag is already true if the process finishes during Start.
			this.ClearingCounter = true;
			clearCounterProcces.StoppedEvent += new Process.ProccesStoppedEventHandler(this.clearCounterProccesProcess_Stopped);
			clearCounterProcces.CompletedEvent += new Process.ProccesCompletedEventHandler(this.clearCounterProccesProcess_CompletedEvent);
			clearCounterProcces.Start();
		}

		private void clearCounterProccesProcess_CompletedEvent(object source, ProccesCompletedEventArg e)
		{
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.information, "Clear counter was completed successfully.")
				{
					DeviceDesc = this.Desc
				});
			this.ClearingCounter = false;
		}

		private void clearCounterProccesProcess_Stopped(object sender, ProccesStoppedEventArg e)
		{
			NotifyCentrumContainer.NotifyCentrum.AddAction(
				new NotifyCentrumItemModel(ActionLevelEnum.warning, "Cannot clear counter. ")
				{
					Description = e.Error == null ? " " : new ExcExplorer(e.Error).UserMessage,
					DeviceDesc = this.Desc
				});
			this.ClearingCounter = false;
		}

		#endregion

		/// <summary>
		/// Call it when changed any properties in DevInfo
		/// </summary>
		protected override void WasRefreshedDeviceInfoData()
		{
			// HasCounter, the two visibility properties and Model are all computed from
			// DeviceInfoData, so they are re-notified after the base class handles the refresh.
			base.WasRefreshedDeviceInfoData();
			this.OnPropertyChanged("HasCounter");
			this.OnPropertyChanged("IsVisbleDeactivate");
			this.OnPropertyChanged("IsVisbleMute");
			this.OnPropertyChanged("Model");
		}

		public override void Dispose()
		{
			if (this.DisplayProcess != null)
			{
				// Detaches this instance's handler from the running display process before the
				// base class disposes; a new delegate for the same method and target removes the
				// one added earlier.
				this.DisplayProcess.NewDisplayDataEvent -= new EventHandler(this.displayProcces_NewDisplayData);
			}

			base.Dispose();
		}
	}
}
