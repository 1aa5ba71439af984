/*
 * Turns the device password protection on through a modal password dialog and off directly, both
 * only through the configuration's FuncIsEditMode.
 */
using System;
using Melvitia.Configuration.ConfigurationGUI.Views.RSLogger;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    /// <summary>
    /// Security page: the password protection of the device. Enabling it asks for the password
    /// (<see cref="SecurityPasswordDialogViewModel"/>), which stores its hash and enables the protection.
    /// </summary>
    public class SecurityViewModel : RSLoggerConfCommonVM
    {
        public bool Enabled
        {
            get { return ConfData.Security.Enabled; }
            set
            {
                if (value)
                {
                    // Enabled is not written here: the command only opens the password dialog, and
                    // the flag changes through that dialog's view model.
                    SetPasswordCommand.Execute(null);
                }
                else
                {
                    // On the second callback path only the notification is raised, so a bound
                    // checkbox re-reads the unchanged flag.
                    ConfData.FuncIsEditMode(() => { ConfData.Security.Enabled = false; OnPropertyChanged("Enabled"); },
                        () => OnPropertyChanged("Enabled"));
                }
            }
        }

        public RelayCommand SetPasswordCommand { get; private set; }

        public SecurityViewModel(RSLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            SetPasswordCommand = new RelayCommand(o =>
            {
                ConfData.FuncIsEditMode(() =>
                {
                    // The modal view is assigned later on the main dispatcher, while IsModalView
                    // is set at once on the calling thread.
                    RootMainViewModel.MainDispatcher.BeginInvoke((Action)(() =>
                    {
                        RootMainViewModel.ModalView = new SecurityPasswordDialogView() { DataContext = new SecurityPasswordDialogViewModel(this) };
                    }));
                    RootMainViewModel.IsModalView = true;
                }, () => OnPropertyChanged("Enabled"));
            });
        }
    }
}
