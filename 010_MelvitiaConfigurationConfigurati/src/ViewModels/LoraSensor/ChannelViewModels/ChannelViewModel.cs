/*
 * Presents one sensor channel as a collapsible summary with two alarm panels. The constructor
 * reads the ranges, builds an AlarmViewModel for each of the channel's first two alarms, creates
 * the commands and then subscribes to the channel and both alarms. Alarm property changes become
 * change notices for the summary strings. Binary state changes on the channel are relayed as
 * Direction changes on both alarms, so they reach the same path. Switching a channel off is
 * refused with a dialog when fewer than two channels record.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor.ChannelViews;
using Melvitia.Configuration.ConfigurationGUI.Views;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;
using Melvitia.GUICompoment.MVVMCommon;
using ModelBase = Melvitia.GUICompoment.MVVMCommon.ModelBase;
using Melvitia.Turtle.ControlLibrary.Helpers;
using Melvitia.VisionCommon;
using System;
using System.ComponentModel;
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor.ChannelViewModels
{
	public class ChannelViewModel: ModelBase
	{
		#region Properties
		private ConfigurationLoraSensor conf;
		private ChannelLoraSensor chanConf;
		private ChannelViewStateEnum state;
		/// <summary>
		/// Set in the constructor; the direction and delay summaries read their text from it.
		/// </summary>
		protected LoraSensorRangesModel rangesModel;
		private Visibility alarmVisibility;
		private Visibility editVisibility;
		private bool onlyMeltaZaSett;

		public ConfigurationLoraSensor Conf
		{
			get
			{
				return conf;
			}
			set
			{
				conf = value;
				OnPropertyChanged("Conf");
			}
		}

		public ChannelLoraSensor ChanConf
		{
			get
			{
				return chanConf;
			}
			set
			{
				chanConf = value;
				OnPropertyChanged("ChanConf");
			}
		}

		public ChannelViewStateEnum State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
				OnPropertyChanged("State");
			}
		}

		public ConfMenuMainVM RootMainViewModel
		{
			get;
			private set;
		}

		public LoraSensorConfCommonVM ParentConfCommonViewModel
		{
			get;
			set;
		}

		public AlarmViewModel Alarm1
		{
			get;
			protected set;
		}

		public AlarmViewModel Alarm2
		{
			get;
			protected set;
		}

		public Visibility AlarmVisibility
		{
			get
			{
				return alarmVisibility;
			}
			set
			{
				alarmVisibility = value;
				OnPropertyChanged("AlarmVisibility");
			}
		}

		public Visibility EditVisibility
		{
			get
			{
				return editVisibility;
			}
			set
			{
				editVisibility = value;
				OnPropertyChanged("EditVisibility");
			}
		}

		public bool OnlyMeltaZaSett
		{
			get
			{
				return onlyMeltaZaSett;
			}
			set
			{
				onlyMeltaZaSett = value;
				OnPropertyChanged("OnlyMeltaZaSett");
			}
		}

		public int Decimals => LoraSensorChannelHelper.GetChannelDecimals(ChanConf.DataFormat);

		public string InputTypeInfo
		{
			get
			{
				switch (ChanConf.Type)
				{
				case LoraSensorChannelTypeEnum.RHMonofunction:
				case LoraSensorChannelTypeEnum.RHCommon:
					return StrLocal.RSLoggerInputTypeInfoHum;
				case LoraSensorChannelTypeEnum.Dewpoint:
					return StrLocal.RSLoggerInputTypeInfoDewPoint;
				case LoraSensorChannelTypeEnum.CO2AlchemistChannel13:
				case LoraSensorChannelTypeEnum.CO2:
					return StrLocal.CO2Str;
				case LoraSensorChannelTypeEnum.PressureCommon:
					return StrLocal.PressureStr;
				default:
					return StrLocal.TempStr;
				}
			}
		}

		public bool Sending
		{
			get
			{
				return ChanConf.Recording;
			}
			set
			{
				if (ChanConf.Recording == value)
				{
					return;
				}
				// Switching off is allowed only while at least two channels record. With two
				// recording, this one goes off and one remains. With one recording, the flag stays
				// set, no change notice is raised and the conflict dialog opens instead.
				if (!value)
				{
					if (CanBeChannelSwitchedOff())
					{
						ChanConf.Recording = value;
						// A channel that stops recording also gets both alarms disabled; switching
						// it back on doesn't enable them again.
						ChanConf.Alarms[0].Enabled = false;
						ChanConf.Alarms[1].Enabled = false;
						OnPropertyChanged("Sending");
						
					}
					else
					{
						ChannelSwitchOffConflict();
					}
				}
				else
				{
					ChanConf.Recording = value;
					OnPropertyChanged("Sending");
				}
			}
		}

		public string SumHeaderInfo
		{
			get
			{
				// For channel 2 with unit °C this reads "CH 2   <type text> [°C]"; without a unit
				// the bracket part is left out.
				if (string.IsNullOrEmpty(chanConf.PhysicalUnit))
				{
					return $"CH {ChanConf.Number}   {InputTypeInfo}";
				}
				return $"CH {ChanConf.Number}   {InputTypeInfo} [{chanConf.PhysicalUnit}]";
			}
		}

		public string SumAlarm1DirectionInfo => GetSumAlarmDirectionInfo(0);

		public string SumAlarm2DirectionInfo => GetSumAlarmDirectionInfo(1);

		public string SumAlarm1DurationInfo => GetSumAlarmDurationInfo(0);

		public string SumAlarm2DurationInfo => GetSumAlarmDurationInfo(1);

		public string SumAlarmHysteresisInfo => GetSumAlarmHysteresisInfo(0);

		public string SumAlarm2HysteresisInfo => GetSumAlarmHysteresisInfo(1);

		/// <summary>
		/// Same lookup as in AlarmViewModel, so the suppress help view finds a picture path
		/// whichever of the two is its DataContext.
		/// </summary>
		public string BinarSuppressHelpPicturePath
		{
			get
			{
				if (TurtleConsts.Instance.IsMelvitia && RootMainViewModel.VisionDM.ProgramCulture.TwoLetterISOLanguageName == "cs")
				{
					return ResourceHelper.FindPathFromResources("BinarSuppressExampleImagePathCZ");
				}
				return ResourceHelper.FindPathFromResources("BinarSuppressExampleImagePathEN");
			}
		}

		/// <summary>
		/// Empty by default, which makes IsOtherDesc false; an override that returns text makes it
		/// true.
		/// </summary>
		public virtual string OtherDesc => "";

		public bool IsOtherDesc => !string.IsNullOrEmpty(OtherDesc);

		public RelayCommand StateCommand
		{
			get;
			private set;
		}

		public RelayCommand SuppressCommand
		{
			get;
			private set;
		}

		public RelayCommand SuppressCloseCommand
		{
			get;
			private set;
		}
		#endregion

		#region Private Methods

		private bool CanBeChannelSwitchedOff()
		{
			// Counts every recording channel of the configuration. This one is included, because
			// the method is only called while this channel still records.
			return conf.Channels.FindAll((ChannelLoraSensor o) => o.Recording).Count >= 2;
		}

		private void ChannelSwitchOffConflict()
		{
			// The dialog view is created later on the main dispatcher, while IsModalView is set at
			// once, so the modal flag turns on before the view is assigned.
			RootMainViewModel.MainDispatcher.BeginInvoke((Action)delegate
			{
				RootMainViewModel.ModalView = new ChannelSwitchConflictDialogView
				{
					DataContext = new ChannelSwitchConflictDialogViewModel(this)
				};
			});
			RootMainViewModel.IsModalView = true;
		}

		private string GetSumAlarmDirectionInfo(int alarmIndex)
		{
			string value = "";
			// A direction with no entry in the ranges shows "---".
			if (!rangesModel.AlarmDirectionValues.TryGetValue(ChanConf.Alarms[alarmIndex].Direction, out value))
			{
				return "---";
			}
			return value;
		}

		private string GetSumAlarmDurationInfo(int alarmIndex)
		{
			string value = string.Empty;
			// A delay with no entry shows an empty string.
			if (!rangesModel.AlarmDelayList.TryGetValue(ChanConf.Alarms[alarmIndex].Delay, out value))
			{
				return string.Empty;
			}
			return value;
		}

		private string GetSumAlarmHysteresisInfo(int alarmIndex)
		{
			float value;
			// The hysteresis value is a key into the alarm's own table. The float found there is
			// printed with the channel's decimals, so 0.5 with one decimal becomes "0.5". An
			// unknown key shows the error string.
			if (ChanConf.Alarms[alarmIndex].HysteresisRangesCommon.TryGetValue(ChanConf.Alarms[alarmIndex].Hysteresis, out value))
			{
				return value.ToString($"f{Decimals}");
			}
			return StrLocal.ErrorStr;
		}

		/// <summary>
		/// The summary properties of both alarms are refreshed together for the changed field,
		/// whichever alarm raised it; other property names are ignored.
		/// </summary>
		private void AlarmEventHandler(string aPropName, int aAlarmIndex)
		{
			if (aPropName == "Direction")
			{
				OnPropertyChanged("SumAlarm1DirectionInfo");
				OnPropertyChanged("SumAlarm2DirectionInfo");
			}
			else if (aPropName == "Delay")
			{
				OnPropertyChanged("SumAlarm1DurationInfo");
				OnPropertyChanged("SumAlarm2DurationInfo");
			}
			else if (aPropName == "Hysteresis")
			{
				OnPropertyChanged("SumAlarmHysteresisInfo");
				OnPropertyChanged("SumAlarm2HysteresisInfo");
			}
		}

		private void Alarm1EventHandler(object sender, PropertyChangedEventArgs e)
		{
			AlarmEventHandler(e.PropertyName, 0);
		}

		private void Alarm2EventHandler(object sender, PropertyChangedEventArgs e)
		{
			AlarmEventHandler(e.PropertyName, 1);
		}

		private void ChannelEventHandler(object sender, PropertyChangedEventArgs e)
		{
			AlarmLoraSensor arg = ChanConf.Alarms[0];
			AlarmLoraSensor arg2 = ChanConf.Alarms[1];
			string propertyName = e.PropertyName;
			// The binary states change the direction text. A change to either one is raised as
			// Direction on both alarms, which reaches Alarm1EventHandler and Alarm2EventHandler
			// and refreshes both direction summaries.
			if (propertyName == "BinarStateHi" || propertyName == "BinarStateLo")
			{
				arg.OnPropertyChanged("Direction");
				arg2.OnPropertyChanged("Direction");
			}
		}

		private void InitializeCommands()
		{
			// Choosing the state already shown collapses the view, so the same button toggles it;
			// any other state is shown. The parameter must be a ChannelViewStateEnum, otherwise
			// the unboxing cast throws.
			StateCommand = new RelayCommand(delegate(object o)
			{
				if (State != (ChannelViewStateEnum)o)
				{
					State = (ChannelViewStateEnum)o;
				}
				else
				{
					State = ChannelViewStateEnum.Collapsed;
				}
			});
			SuppressCommand = new RelayCommand(delegate
			{
				RootMainViewModel.ModalView = new BinarSuppressHelpView
				{
					DataContext = this
				};
				RootMainViewModel.IsModalView = true;
			});
			SuppressCloseCommand = new RelayCommand(delegate
			{
				RootMainViewModel.IsModalView = false;
			});
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Called once from the constructor; a second call would add duplicate subscriptions and
		/// double every notice.
		/// </summary>
		protected void InitializeEventHandlers()
		{
			ChanConf.PropertyChanged += ChannelEventHandler;
			ChanConf.Alarms[0].PropertyChanged += Alarm1EventHandler;
			ChanConf.Alarms[1].PropertyChanged += Alarm2EventHandler;
		}
		#endregion

		#region Constructor and Destructor
		public ChannelViewModel(ChannelLoraSensor aChanConf, ConfigurationLoraSensor aConf, ConfMenuMainVM aRootMainVM, LoraSensorConfCommonVM aParentConfCommonVM)
		{
			ChanConf = aChanConf;
			Conf = aConf;
			RootMainViewModel = aRootMainVM;
			ParentConfCommonViewModel = aParentConfCommonVM;
			rangesModel = RootMainViewModel.Ranges as LoraSensorRangesModel;
			// Both alarm view models index ChanConf.Alarms with 0 and 1, so the channel must hold
			// at least two alarms.
			Alarm1 = new AlarmViewModel(Conf, ChanConf, 0, aRootMainVM);
			Alarm2 = new AlarmViewModel(Conf, ChanConf, 1, aRootMainVM);
			InitializeCommands();
			// Subscribing last means nothing is relayed until the alarm view models and commands
			// exist.
			InitializeEventHandlers();
		}
		#endregion

	}
}
