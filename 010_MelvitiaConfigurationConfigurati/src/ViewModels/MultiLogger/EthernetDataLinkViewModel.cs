/*
 * Exposes periodic record download as an on/off switch over
 * DataML.XPort.DataLink.RecordDownloadInterval, where any non-zero interval reads as on. Writing
 * the switch stores 60 or 0. It then calls the stored FuncIsEditMode: one callback notifies
 * listeners and records the change time, the other writes the old state back on the main
 * dispatcher.
 */
using System.Windows.Controls;
using Melvitia.Configuration.ConfigurationGUI.Utilities;
using Melvitia.Configuration.ConfigurationGUI.Views.MultiLogger;
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
	class EthernetDataLinkViewModel : MultiLoggerMenuItemViewModel
	{
		public bool DownloadRecordEnabled
		{
			get
			{
				return !(DataML.XPort.DataLink.RecordDownloadInterval == 0);
			}
			set
			{
				// Captured before the write so a cancel can restore it: an interval of 30 comes back
				// as 30, not 60.
				var __oldInterval = DataML.XPort.DataLink.RecordDownloadInterval;
				Types.Configuration.YesNoDelegate __userCancelled = DataML.FuncIsEditMode;
				// While the value is written, FuncIsEditMode runs its first action at once and
				// ignores the second.
				DataML.FuncIsEditMode = (Action a, Action b) => { a(); };
				//Allow dowanload files? Yes, means Download interval 60 seconds. No, means download interval of 0.
				SetDownloadRecordEnabledValue(value);

				DataML.FuncIsEditMode = __userCancelled;

				DataML.FuncIsEditMode(
					action_MadeDirty:() =>
					{
						OnPropertyChanged("DownloadRecordEnabled");
						DataML.TimeOfLastPropertyChanged = DateTime.Now;
					},
					//User cancelled
					action_ClearUndoStack: () =>
					{
						this.RootMainViewModel.MainDispatcher.BeginInvoke (new Action (() => { 
							DataML.FuncIsEditMode = (Action a, Action b) => { return; };

							DataML.XPort.DataLink.RecordDownloadInterval = __oldInterval;

							DataML.FuncIsEditMode = __userCancelled;
							OnPropertyChanged("DownloadRecordEnabled");
						}));
					});
					
			}
		}

		void SetDownloadRecordEnabledValue(bool aValue)
		{
			if (aValue)
			{
				DataML.XPort.DataLink.RecordDownloadInterval = 60;
			}
			else
			{
				DataML.XPort.DataLink.RecordDownloadInterval = 0;
			}
		}

		public EthernetDataLinkViewModel(MultiLoggerMainViewModel rootMainViewModel, UserControl view)
			: base(rootMainViewModel, view)
		{
		}
	}
}
