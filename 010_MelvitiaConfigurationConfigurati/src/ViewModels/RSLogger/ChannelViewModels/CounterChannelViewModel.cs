/*
 * Adds counter options to the channel view model: a 16/32-bit resolution switch stored as the
 * channel's InputType, a visible decimals setting, and a clear-counter action. Clearing goes
 * through the ClearCounterDelegate of the root view model. That delegate is available only when
 * the root is an RSLoggerMenuMainVM; for any other root, both the binding and the command fall
 * back to null or doing nothing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    public class CounterChannelViewModel : ChannelViewModel
    {
        public bool IsComputed
        {
            get
            {
                // Channel number 5 is reported as computed; the base class also treats channel 5
                // as read-only.
                return ChanConf.Number == 5;
            }
        }

        public bool Is32BitResolution
        {
            get
            {
                return ChanConf.InputType.Equals(InputTypeEnum.counter32bit);
            }
            set
            {
                // The resolution is encoded in InputType itself, so switching it changes the
                // channel's input type. InputTypeInfo is raised here so the label follows.
                if (value)
                {
                    ChanConf.InputType = InputTypeEnum.counter32bit;
                }
                else
                {
                    ChanConf.InputType = InputTypeEnum.counter16bit;
                }
                OnPropertyChanged("InputTypeInfo");
            }
        }

        public ClearCounterDelegate ClearCounterDelegateBinding
        {
            get
            {
                // Any other root type returns null, which ClearCounterVisibilityConverter turns
                // into Collapsed.
                if (RootMainViewModel is RSLoggerMenuMainVM)
                {
                    return (RootMainViewModel as RSLoggerMenuMainVM).ClearCounterDelegate;
                }
                else
                {
                    return null;
                }
            }
        }

        public override Visibility DecimalsVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public RelayCommand ClearCounterCommand { get; set; }

        public CounterChannelViewModel(ChannelRSLogger aChanConf,
                        ConfigurationRSLogger aConf,
                        ConfMenuMainVM aRootMainViewModel)
            : base(aChanConf, aConf, aRootMainViewModel)
        {
            // The delegate is read when the command runs, not when it is created, so a delegate
            // assigned to the root later is still used. A null delegate makes the command do
            // nothing.
            ClearCounterCommand = new RelayCommand(o =>
                {
                    if (aRootMainViewModel is RSLoggerMenuMainVM)
                    {
                        var rootVM = aRootMainViewModel as RSLoggerMenuMainVM;
                        if (rootVM.ClearCounterDelegate != null)
                        {
                            rootVM.ClearCounterDelegate();
                        }
                    }
                }
            );
        }
    }
}
