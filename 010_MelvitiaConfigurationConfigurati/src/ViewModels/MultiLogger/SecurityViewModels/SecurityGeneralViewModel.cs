/*
 * Exposes the device's two PIN protection switches and two PIN reset commands over the shared
 * DataML model. Each change goes through DataML.FuncIsEditMode, which receives an action to run
 * and an action that puts the old value back. Turning a switch on writes no flag here; it opens a
 * PIN dialog instead, and for the first switch NewPIN1DialViewModel writes the PIN and the flag on
 * OK. Turning a switch off writes the flag at once, then still passes through FuncIsEditMode to
 * stamp the change time or restore the old value.
 */
using System;
using System.Windows.Input;
using Melvitia.Configuration.ConfigurationGUI.UserControls;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.SecurityViews;
using Melvitia.GUICompoment.MVVMCommon;

#nullable enable

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.SecurityViewModels
{
    //----------------------------------------------------------------------------------------
    internal class SecurityGeneralViewModel : MultiLoggerConfCommonVM
    {
        public bool DeviceConfPINProtection
        {
            get => DataML.DeviceConfPINProtection;
            set
            {
                // Only a real change proceeds. The old value is captured so the second action can
                // restore it if FuncIsEditMode runs that action.
                if (value != DataML.DeviceConfPINProtection)
                {
                    var oldValue = DataML.DeviceConfPINProtection; // Пригодится если пользователь ввести не верный PIN при включении и начнутся проблемы с UI который не обновиться и будет визуально фальшивым
                    // The current FuncIsEditMode delegate is kept so it can be put back after each
                    // temporary swap.
                    var del = DataML.FuncIsEditMode;
                    if (!value)
                    {
                        // While the flag is switched off, any FuncIsEditMode call made during the
                        // write runs its first action directly. The saved delegate is restored
                        // right after.
                        DataML.FuncIsEditMode = (Action action1, Action action2) =>
                        {
                            action1();
                        };

                        DataML.DeviceConfPINProtection = value;
                        DataML.FuncIsEditMode = del;
                    }

                    // For value true the flag is not written here. The first action only stamps
                    // the change time, opens the PIN dialog and raises the property, so the switch
                    // reads DataML's unchanged flag until the dialog's OK sets it.
                    DataML.FuncIsEditMode(() =>
                    {
                        DataML.TimeOfLastPropertyChanged = DateTime.Now;
                        if (value)
                        {
                            SetNewPIN();
                        }

                        OnPropertyChanged(nameof(DeviceConfPINProtection));
                    }, () =>
                    {
                        // The restore is queued on the main dispatcher. During it FuncIsEditMode
                        // is a delegate that ignores both actions, so any call to it while the old
                        // value is written does nothing.
                        RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                        {
                            DataML.FuncIsEditMode = (Action action1, Action action2) =>
                            {
                            };

                            DataML.DeviceConfPINProtection = oldValue; // Если пароль был введен не верно, то нужно вернуть старый
                            DataML.FuncIsEditMode = del;
                            OnPropertyChanged(nameof(DeviceConfPINProtection));
                        }));
                    });
                }
            }
        }

        /// <summary>
        /// Same flow as DeviceConfPINProtection, but it opens the second PIN dialog, and its
        /// restore runs directly on the calling thread rather than through the dispatcher.
        /// </summary>
        public bool DeactPINProtection
        {
            get => DataML.DeactPINProtection;
            set
            {
                if (value != DataML.DeactPINProtection)
                {
                    var oldValue = DataML.DeactPINProtection; // Пригодится если пользователь ввести не верный PIN при включении и начнутся проблемы с UI который не обновиться и будет визуально фальшивым
                    var del = DataML.FuncIsEditMode;
                    if (!value)
                    {
                        DataML.FuncIsEditMode = (Action action1, Action action2) =>
                        {
                            action1();
                        };

                        DataML.DeactPINProtection = value;
                        DataML.FuncIsEditMode = del;
                    }

                    DataML.FuncIsEditMode(() =>
                    {
                        DataML.TimeOfLastPropertyChanged = DateTime.Now;
                        if (value)
                        {
                            SetNewPIN2();
                        }

                        OnPropertyChanged(nameof(DeactPINProtection));
                    }, () =>
                    {
                            DataML.FuncIsEditMode = (Action action1, Action action2) =>
                            {
                            };

                        DataML.DeactPINProtection = oldValue; // Если пароль был введен не верно, то нужно вернуть старый
                        DataML.FuncIsEditMode = del;
                        OnPropertyChanged(nameof(DeactPINProtection));
                    });
                }
            }
        }

        //------------------------------------------------------------------------------------
        public SecurityGeneralViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            initCommands();
        }

        //------------------------------------------------------------------------------------
        public ICommand ResetPIN1Command { get; private set; }

        public ICommand ResetPIN2Command { get; private set; }

        //------------------------------------------------------------------------------------
        private void initCommands()
        {
            // Both reset commands open the matching PIN dialog only through FuncIsEditMode. Their
            // second action is empty because nothing was changed that would need restoring.
            ResetPIN1Command = new RelayCommand((o) =>
            {
                DataML.FuncIsEditMode(() =>
                {
                    SetNewPIN();
                }, () =>
                {
                });
            });
            ResetPIN2Command = new RelayCommand((o) =>
            {
                DataML.FuncIsEditMode(() =>
                {
                    SetNewPIN2();
                }, () =>
                {
                });
            });
        }

        //------------------------------------------------------------------------------------
        private void SetNewPIN()
        {
            // Building the dialog is queued on the dispatcher, so IsModalView is set true before
            // ModalView is assigned.
            RootMainViewModel.MainDispatcher.BeginInvoke(
                new Action(() =>
                {
                    RootMainViewModel.ModalView = new NewPIN1DialogView()
                    {
                        DataContext = new NewPIN1DialViewModel(this)
                    };
                }));
            RootMainViewModel.IsModalView = true;
        }

        //------------------------------------------------------------------------------------
        private void SetNewPIN2()
        {
            RootMainViewModel.MainDispatcher.BeginInvoke(
                new Action(() =>
                {
                    RootMainViewModel.ModalView = new NewPIN2DialogView()
                    {
                        DataContext = new NewPIN2DialViewModel(this)
                    };
                }));
            RootMainViewModel.IsModalView = true;
        }
    }
}
