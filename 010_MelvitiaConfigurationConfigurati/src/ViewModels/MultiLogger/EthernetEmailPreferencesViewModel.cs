/*
 * Binds three keep-alive e-mail flags, DataML.XPort.Email.KeepAlive.SendOnRise at indices 0 to 2,
 * and reports whether each recipient has an address. Every setter follows one pattern: it skips
 * unchanged values, remembers the old flag, and writes the new one while FuncIsEditMode is swapped
 * for a delegate that runs its first action. It then restores the stored delegate and calls it.
 * That delegate's first callback notifies listeners and stamps the change time, and its second
 * queues a restore of the old flag on the main dispatcher.
 */
using System;
using System.Windows.Controls;
using Melvitia.Configuration.ConfigurationGUI.Utilities;
using Melvitia.Configuration.ConfigurationGUI.Views.MultiLogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
	class EthernetEmailPreferencesViewModel : MultiLoggerMenuItemViewModel
	{
		public bool EmailRecipient1
		{
			get
			{
				return DataML.XPort.Email.KeepAlive.SendOnRise[0];
			}
			set
			{
				// Returning early on an unchanged value keeps a repeated binding write from
				// calling FuncIsEditMode or stamping TimeOfLastPropertyChanged.
				if (value != DataML.XPort.Email.KeepAlive.SendOnRise[0])
				{
					bool __oldValue = DataML.XPort.Email.KeepAlive.SendOnRise[0];
					Types.Configuration.YesNoDelegate __userCancelled = DataML.FuncIsEditMode;
					// While the flag is written, FuncIsEditMode runs its first action and ignores
					// the second. The stored delegate is put back before it is called.
					DataML.FuncIsEditMode = (Action a, Action b) => { a(); };
					DataML.XPort.Email.KeepAlive.SendOnRise[0] = value;

					DataML.FuncIsEditMode = __userCancelled;

					DataML.FuncIsEditMode(
						action_MadeDirty:() =>
							{
								OnPropertyChanged("EmailRecipient1");
								OnPropertyChanged("EmailRecipientInfoVisible");
								DataML.TimeOfLastPropertyChanged = DateTime.Now;
							},
						//User cancelled
						action_ClearUndoStack: () =>
							{
								// The restore is queued on MainDispatcher rather than run inside
								// the callback. During it FuncIsEditMode is a no-op, so any call
								// it gets while the old flag is written back runs neither
								// callback. The stored delegate is reinstated before listeners are
								// notified.
								this.RootMainViewModel.MainDispatcher.BeginInvoke (new Action (() => { 
									DataML.FuncIsEditMode = (Action a, Action b) => { return; };

									DataML.XPort.Email.KeepAlive.SendOnRise[0] = __oldValue;

									DataML.FuncIsEditMode = __userCancelled;
									OnPropertyChanged("EmailRecipient1");
									OnPropertyChanged("EmailRecipientInfoVisible");
								}));
							});
				}
			}
		}
		
		/// <summary>
		/// Same pattern as EmailRecipient1, on index 1.
		/// </summary>
		public bool EmailRecipient2
		{
			get
			{
				return DataML.XPort.Email.KeepAlive.SendOnRise[1];
			}
			set
			{
				if (value != DataML.XPort.Email.KeepAlive.SendOnRise[1])
				{
					bool __oldValue = DataML.XPort.Email.KeepAlive.SendOnRise[1];
					Types.Configuration.YesNoDelegate __userCancelled = DataML.FuncIsEditMode;
					DataML.FuncIsEditMode = (Action a, Action b) => { a(); };
					DataML.XPort.Email.KeepAlive.SendOnRise[1] = value;
					
					DataML.FuncIsEditMode = __userCancelled;
					
					DataML.FuncIsEditMode(
							action_MadeDirty:() =>
							{
								OnPropertyChanged("EmailRecipient2");
								OnPropertyChanged("EmailRecipientInfoVisible");
								DataML.TimeOfLastPropertyChanged = DateTime.Now;
							},
						//User cancelled
						action_ClearUndoStack: () =>
							{
								this.RootMainViewModel.MainDispatcher.BeginInvoke (new Action (() => { 
									DataML.FuncIsEditMode = (Action a, Action b) => { return; };
									
									DataML.XPort.Email.KeepAlive.SendOnRise[1] = __oldValue;
									
									DataML.FuncIsEditMode = __userCancelled;
									OnPropertyChanged("EmailRecipient2");
									OnPropertyChanged("EmailRecipientInfoVisible");
								}));
							});
				}
			}
		}
		
		/// <summary>
		/// Same pattern as EmailRecipient1, on index 2.
		/// </summary>
		public bool EmailRecipient3
		{
			get
			{
				return DataML.XPort.Email.KeepAlive.SendOnRise[2];
			}
			set
			{
				if (value != DataML.XPort.Email.KeepAlive.SendOnRise[2])
				{
					bool __oldValue = DataML.XPort.Email.KeepAlive.SendOnRise[2];
					Types.Configuration.YesNoDelegate __userCancelled = DataML.FuncIsEditMode;
					DataML.FuncIsEditMode = (Action a, Action b) => { a(); };
					DataML.XPort.Email.KeepAlive.SendOnRise[2] = value;
					
					DataML.FuncIsEditMode = __userCancelled;

					DataML.FuncIsEditMode(
						action_MadeDirty:() =>
							{
								OnPropertyChanged("EmailRecipient3");
								OnPropertyChanged("EmailRecipientInfoVisible");
								DataML.TimeOfLastPropertyChanged = DateTime.Now;
							},
						//User cancelled
						action_ClearUndoStack: () =>
							{
								this.RootMainViewModel.MainDispatcher.BeginInvoke (new Action (() => { 
									DataML.FuncIsEditMode = (Action a, Action b) => { return; };
									
									DataML.XPort.Email.KeepAlive.SendOnRise[2] = __oldValue;
									
									DataML.FuncIsEditMode = __userCancelled;
									OnPropertyChanged("EmailRecipient3");
									OnPropertyChanged("EmailRecipientInfoVisible");
								}));
							});
				}
			}
		}

		/// <summary>
		/// True only when recipient 0 has a non-empty address and DataML.EthernetInterface is set.
		/// The 2 and 3 variants check indices 1 and 2 the same way.
		/// </summary>
		public bool EmailRecipient1Visible
		{
			get
			{
				return DataML.XPort.Email.Recipients[0].Address != "" && DataML.EthernetInterface;
			}
		}

		public bool EmailRecipient2Visible
		{
			get
			{
				return DataML.XPort.Email.Recipients[1].Address != "" && DataML.EthernetInterface;
			}
		}

		public bool EmailRecipient3Visible
		{
			get
			{
				return DataML.XPort.Email.Recipients[2].Address != "" && DataML.EthernetInterface;
			}
		}

		public EthernetEmailPreferencesViewModel(MultiLoggerMainViewModel rootMainViewModel, UserControl view)
			: base(rootMainViewModel, view)
		{
		}

	}
}
