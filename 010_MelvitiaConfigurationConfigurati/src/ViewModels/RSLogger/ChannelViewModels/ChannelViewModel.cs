/*
 * Holds the shared view-model state for one logger channel: the whole configuration, the channel's
 * own settings, an expand/collapse state and a user-calibration view model. From these it derives
 * texts such as the input-type label, the header line and the alarm unit. The PropertyChanged
 * event of the channel settings is watched so that an InputType change refreshes the dependent
 * texts. The Recording setter lets a channel be switched off only while another counted channel
 * keeps recording; otherwise it queues the conflict dialog on the root view model's dispatcher.
 * Subclasses add type-specific properties and may override DecimalsVisibility.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Common;
using Melvitia.Configuration.ConfigurationGUI.Views.RSLogger.ChannelViews;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    public abstract class ChannelViewModel : Melvitia.GUICompoment.MVVMCommon.ModelBase
    {
        #region Properties / Commands

        private ConfigurationRSLogger conf;
        public ConfigurationRSLogger Conf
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

        private ChannelRSLogger chanConf;
        public ChannelRSLogger ChanConf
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

        private ChannelViewStateEnum state;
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
        public ConfMenuMainVM RootMainViewModel { get; private set; }
        /// <summary>
        /// True for channels whose input type is Control. It reads the backing field directly, so
        /// ChanConf must already be set.
        /// </summary>
        public bool IsChanBinar { get { return chanConf.InputType.Equals(InputTypeEnum.Control); } }
       
        /// <summary>
        /// Hidden by default; CounterChannelViewModel overrides it to Visible.
        /// </summary>
        public virtual Visibility DecimalsVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Channels 5 and 6 have read-only details. The same two numbers are also left out of the
        /// recording check in the Recording setter.
        /// </summary>
        public bool DetailsReadOnly
        {
            get
            {
                return ChanConf.Number == 5 || ChanConf.Number == 6;
            }
        }
        /// <summary>
        /// Maps the input type to a localized label. An input type not listed in the switch yields
        /// an empty string.
        /// </summary>
        public string InputTypeInfo
        {
            get
            {
                var result = string.Empty;
                switch (ChanConf.InputType)
                {
                    case InputTypeEnum.TempPt:
                        result = StrLocal.RSLoggerInputTypeInfoTempPt;
                        break;

                    case InputTypeEnum.TempNi:
                        result = StrLocal.RSLoggerInputTypeInfoTempNi;
                        break;

                    case InputTypeEnum.Humidity:
                        result = StrLocal.RSLoggerInputTypeInfoHum;
                        break;

                    case InputTypeEnum.Control:
                        result = StrLocal.RSLoggerInputTypeInfoBinar;
                        break;

                    case InputTypeEnum.Voltage:
                        // Voltage inputs on the four listed logger kinds are labelled as current,
                        // and on all other kinds as voltage.
                        if (Conf.Kind == (int)RSLoggerType.XRC084 ||
                            Conf.Kind == (int)RSLoggerType.XRC084AR ||
                            Conf.Kind == (int)RSLoggerType.XRCG84 ||
                            Conf.Kind == (int)RSLoggerType.XRCG84AR)
                        {
                            result = StrLocal.RSLoggerInputTypeInfoCurrent;
                        }
                        else
                        {
                            result = StrLocal.RSLoggerInputTypeInfoVoltage;
                        }
                        break;

                    case InputTypeEnum.Counter16:
                        result = StrLocal.RSLoggerInputTypeInfoCounter16;
                        break;

                    case InputTypeEnum.Counter32:
                        result = StrLocal.RSLoggerInputTypeInfoCounter32;
                        break;

                    case InputTypeEnum.TempDiff:
                        result = StrLocal.RSLoggerInputTypeInfoTempDiff;
                        break;

                    case InputTypeEnum.CounterDiff8:
                    case InputTypeEnum.CounterDiff16:
                        result = StrLocal.RSLoggerInputTypeInfoCounterDiff;
                        break;

                    case InputTypeEnum.Dewpoint:
                        result = StrLocal.RSLoggerInputTypeInfoDewPoint;
                        break;

                    default:
                        break;
                }
                return result;
            }
        }

        public string SummaryHeaderInfo
        {
            get
            {
                // For channel 3 the result starts with "CH 3" followed by three spaces, then the
                // input-type label, then the physical unit in square brackets.
                return string.Format("CH {0}   {1} [{2}]", ChanConf.Number,
                                                            InputTypeInfo,
                                                            chanConf.PhysicalUnit);
            }
        }

        public bool Recording
        {
            get
            {
                return ChanConf.Recording;
            }
            set
            {
                // Switching on is always accepted; switching off is first checked against the
                // other channels.
                if (!value)
                {
                    var canBeSetOff = true;
                    // The loop counts only other channels that are neither Control inputs nor
                    // numbers 5 or 6, and it stops at the first counted one that is recording.
                    // Example: switching channel 1 off while channel 2 records sets canBeSetOff to
                    // false, so the change is applied. If every counted channel is off,
                    // canBeSetOff stays true, the conflict dialog opens, and ChanConf.Recording
                    // keeps its old value.
                    for (int i = 0; canBeSetOff && i < Conf.Channels.Count; i++)
                    {
                        if (Conf.Channels[i].Number != ChanConf.Number)
                        {
                            if (!(Conf.Channels[i].InputType.Equals(InputTypeEnum.Control) || 
                                  Conf.Channels[i].Number == 5 || Conf.Channels[i].Number == 6))
                            {
                                canBeSetOff &= !Conf.Channels[i].Recording;
                            }
                        }
                    }
                    if (canBeSetOff)
                    {
                        ChannelSwitchOffConflict();
                    }
                    else
                    {
                        ChanConf.Recording = value;
                        OnPropertyChanged("Recording");
                    }
                }
                else
                {
                    ChanConf.Recording = value;
                    OnPropertyChanged("Recording");
                }
            }
        }

        /// <summary>
        /// Temperature, differential-temperature and dew-point inputs use °C, humidity uses %, and
        /// every other type has no alarm unit.
        /// </summary>
        public string AlarmUnit
        {
            get
            {
                switch (ChanConf.InputType)
                {
                    case InputTypeEnum.TempPt:
                    case InputTypeEnum.TempNi:
                    case InputTypeEnum.TempDiff:
                    case InputTypeEnum.Dewpoint:
                        return "°C";

                    case InputTypeEnum.Humidity:
                        return "%";

                    default:
                        return "";
                }
            }
        }
        public UserCalibrationVM UserCalibrationVM { get; private set; }

        /// <summary>
        /// Toggles State between the requested value and Collapsed; see InitializeCommands.
        /// </summary>
        public RelayCommand StateCommand { get; private set; }

        #endregion

        public ChannelViewModel(ChannelRSLogger aChanConf, 
                        ConfigurationRSLogger aConf,
                        ConfMenuMainVM aRootMainViewModel)
        {
            // ChanConf and Conf must be set before the calibration view model is built, because
            // both are passed to it.
            ChanConf = aChanConf;
            Conf = aConf;
            RootMainViewModel = aRootMainViewModel;
            InitializeCommands();
            ChanConf.PropertyChanged += Conf_PropertyChanged;
            // The type check uses the runtime type. It is therefore already true here for a
            // CounterChannelViewModel, even though that class's own constructor body has not yet
            // run.
            UserCalibrationVM = new UserCalibrationVM(Conf, ChanConf, ChanConf.UserCalibration, this is CounterChannelViewModel);
        }

        /// <summary>
        /// Attached to the channel settings, not the whole configuration. Only an InputType change
        /// is forwarded, as the two texts derived from it.
        /// </summary>
        private void Conf_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "InputType")
            {
                OnPropertyChanged("InputTypeInfo");
                OnPropertyChanged("SummaryHeaderInfo");
            }
        }

        private void InitializeCommands()
        {
            // The parameter must be a ChannelViewStateEnum value, because it is unboxed directly.
            // Invoking the command with the current state again collapses the channel, so a second
            // press of the same button closes the section.
            StateCommand = new RelayCommand(o => 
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
        }

        private void ChannelSwitchOffConflict()
        {
            // BeginInvoke creates the dialog view later on the dispatcher thread, while
            // IsModalView is set to true at once. The modal flag therefore changes before
            // ModalView is replaced. The dialog's OK command resets IsModalView.
            RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
            {
                RootMainViewModel.ModalView = new ChannelSwitchConflictDialogView()
                {
                    DataContext = new ChannelSwitchConflictDialogViewModel(this)
                };
            }));
            RootMainViewModel.IsModalView = true;
        }
    }
}
