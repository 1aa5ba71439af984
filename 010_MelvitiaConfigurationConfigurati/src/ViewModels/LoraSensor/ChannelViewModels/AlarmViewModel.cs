/*
 * Backs the settings of one alarm of a channel. The constructor picks the alarm from the channel
 * by index and builds four commands. Two of them put a help view bound to this object into the
 * root view model's modal slot and raise IsModalView; the other two only clear IsModalView. The
 * delay list and the help picture paths are computed from the root's ranges and culture on each
 * read, so nothing is cached.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.Views;
using Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor.ChannelViews;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary.Helpers;
using Melvitia.VisionCommon;
using System.Collections.Generic;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor.ChannelViewModels
{
	public class AlarmViewModel: ViewModelBase
	{
		#region Properties
		/// <summary>
		/// Zero-based position of this alarm in ChanConf.Alarms; the title shows it one-based.
		/// </summary>
		private int alarmIndex;

		public AlarmLoraSensor Alarm
		{
			get;
			private set;
		}

		public ConfigurationLoraSensor Conf
		{
			get;
			private set;
		}

		public ChannelLoraSensor ChanConf
		{
			get;
			private set;
		}

		public ConfMenuMainVM RootMainViewModel
		{
			get;
			private set;
		}

		public Dictionary<byte, string> AlarmDelayList
		{
			get
			{
				// If the root's ranges are of another kind, the picker gets an empty list instead
				// of failing.
				LoraSensorRangesModel ranges = RootMainViewModel.Ranges as LoraSensorRangesModel;
				if (ranges == null)
				{
					return new Dictionary<byte, string>();
				}
				// Both CO2 channel types use their own delay choices; every other type uses the
				// common list.
				if (ChanConf.Type == LoraSensorChannelTypeEnum.CO2 || ChanConf.Type == LoraSensorChannelTypeEnum.CO2AlchemistChannel13)
				{
					return ranges.AlarmCO2DelayList;
				}
				return ranges.AlarmDelayList;
			}
		}

		/// <summary>
		/// Index 0 gives the format argument 1, and index 1 gives 2.
		/// </summary>
		public string AlarmSettingsTitle => string.Format(StrLocal.AlarmXSettings, alarmIndex + 1);

		public string AlarmSettingsHelpPicturePath
		{
			get
			{
				// The Czech picture is used only when the Melvitia flag is set and the program
				// culture's two-letter code is cs; any other language gets the English picture.
				if (TurtleConsts.Instance.IsMelvitia && RootMainViewModel.VisionDM.ProgramCulture.TwoLetterISOLanguageName == "cs")
				{
					return ResourceHelper.FindPathFromResources("AlarmExampleImagePathCZ");
				}
				return ResourceHelper.FindPathFromResources("AlarmExampleImagePathEN");
			}
		}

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

		public ICommand AlarmSettingsHelpCommand
		{
			get;
			private set;
		}

		public ICommand AlarmSettingsHelpCloseCommand
		{
			get;
			private set;
		}

		public ICommand DataSendingExamplesCommand
		{
			get;
			private set;
		}

		public ICommand SuppressCloseCommand
		{
			get;
			private set;
		}

		public virtual bool UserRecalcEnabled => false;
		#endregion

		#region Private Methods
		private void OpenAlarmSettingsHelpView()
		{
			// The view is assigned before IsModalView turns on. Its DataContext is this object, so
			// it binds to the picture paths and close commands here.
			RootMainViewModel.ModalView = new ChannelAlarmSettingsHelpView
			{
				DataContext = this
			};
			RootMainViewModel.IsModalView = true;
		}

		private void OpenDataSendingExamplesView()
		{
			RootMainViewModel.ModalView = new BinarSuppressHelpView
			{
				DataContext = this
			};
			RootMainViewModel.IsModalView = true;
		}
		#endregion

		#region Constructor and Destructor
		public AlarmViewModel(ConfigurationLoraSensor aConf, ChannelLoraSensor aChanConf, int aAlarmIndex, ConfMenuMainVM aRootMainViewModel)
		{
			alarmIndex = aAlarmIndex;
			Conf = aConf;
			ChanConf = aChanConf;
			// The index must lie within ChanConf.Alarms, otherwise the indexer throws before any
			// command is created.
			Alarm = ChanConf.Alarms[alarmIndex];
			RootMainViewModel = aRootMainViewModel;
			AlarmSettingsHelpCommand = new RelayCommand(delegate
			{
				OpenAlarmSettingsHelpView();
			});
			AlarmSettingsHelpCloseCommand = new RelayCommand(delegate
			{
				// Closing leaves ModalView as it is; the next open command replaces it.
				RootMainViewModel.IsModalView = false;
			});
			DataSendingExamplesCommand = new RelayCommand(delegate
			{
				OpenDataSendingExamplesView();
			});
			SuppressCloseCommand = new RelayCommand(delegate
			{
				RootMainViewModel.IsModalView = false;
			});
		}
		#endregion
	}
}
