/*
 * Builds and holds the list of input view models for a multilogger configuration screen, and
 * drives which modal panel the root menu view model shows. InitInputs reads DataML.Inputs and
 * DataML.Channels and creates one view model per device input, chosen by its number. It then
 * attaches each measuring channel either to its own input or to a single calculated-input entry,
 * which is appended last. The State setter switches the root view model between list mode and
 * modal panels, creating those panels on the main dispatcher. The ExistInCalculated and
 * RemoveChannelFromCalculated helpers find the calculated entry under the same lock that guards
 * building the list.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelsViewModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.InputViews;
using Melvitia.Configuration.Types.Multilogger;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Melvitia.Types.Multilogger;
using Melvitia.Configuration.Types;
using Melvitia.ServiceUtils.EventHandlers;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    class InputsSettingsViewModel : MultiLoggerConfCommonVM
    {
        #region Fields

        /// <summary>
        /// Input view models in the order InitInputs adds them: one per device input, then the
        /// calculated-input entry when at least one device input exists.
        /// </summary>
        private ObservableCollection<InputViewModel> inputs;

        /// <summary>
        /// Guards reads and writes of inputs, shared by InitInputs and the lookup helpers that
        /// search for the calculated entry.
        /// </summary>
        private object lockerInputs;

        private InputsStateEnum state;

        private InputViewModel actualInput;
        #endregion Fields

        #region Properties

        public ObservableCollection<InputViewModel> Inputs
        {
            get { return inputs; }
        }

        public InputsStateEnum State
        {
            get
            {
                return state;
            }
            set
            {
                // Assigning the current state again does nothing, so the modal panel is not
                // rebuilt and no second notification is raised.
                if (state != value)
                {
                    state = value;
                    OnPropertyChanged("State");
                    switch (state)
                    {
                        case InputsStateEnum.list:
                            RootMainViewModel.IsModalView = false;
                            break;
                        // Edit leaves IsModalView and ModalView as they were.
                        case InputsStateEnum.edit:
                            break;
                        case InputsStateEnum.init:
                            RootMainViewModel.IsModalView = true;
                            // The panel is created later through BeginInvoke on the main
                            // dispatcher, so IsModalView is already true when ModalView is set.
                            // The new panel binds to this view model.
                            RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                            {
                                RootMainViewModel.ModalView = new InitInputPnl
                                {
                                    DataContext = this
                                };
                            }));
                            break;
                        case InputsStateEnum.addCalc:
                            RootMainViewModel.IsModalView = true;
                            RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                            {
                                RootMainViewModel.ModalView = new AddCalculatedChannelView
                                {
                                    DataContext = this
                                };
                            }));
                            break;
                    }

                }
            }
        }

        public InputViewModel ActualInput
        {
            get
            {
                return actualInput;
            }
            set
            {
                if (actualInput != value)
                {
                    actualInput = value;
                    OnPropertyChanged("ActualInput");
                }
            }
        }

        #endregion Properties

        public InputsSettingsViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            // This runs before the lock and list are created, which works because the list branch
            // of the State setter only clears RootMainViewModel.IsModalView.
            State = InputsStateEnum.list;

            lockerInputs = new object();

            inputs = new ObservableCollection<InputViewModel>();

            InitializeCommands();
        }

        #region Commands

        public ICommand InputChannelsHelpCommand { get; private set; }

        private void InitializeCommands()
        {
            InputChannelsHelpCommand = new RelayCommand((o) =>
            {
                UserControl helpView = new InputSettingsHelpView();
                ShowHelpDialog(helpView);
            });
        }
        #endregion Commands

        #region Methods
        public void InitInputs()
        {
            // Holds the raw input value for input numbers 0 to 3, indexed by number. A number with
            // no matching device input stays 0, and every SondInputViewModel receives the whole
            // array.
            byte[] inputValues = new byte[4];

            for (int i = 0; i < inputValues.Length; i++)
            {
                // If several device inputs share a number, the first one found supplies the value.
                DeviceInput elem = DataML.Inputs.FirstOrDefault(input => input.Number == i);
                if (elem == null)
                {
                    inputValues[i] = 0;
                }
                else
                {
                    inputValues[i] = elem.Input.DataValue;
                }
            }

            lock (lockerInputs)
            {
                foreach (DeviceInput input in DataML.Inputs)
                {
                    InputViewModel newInput;
                    // Numbers below 4 map to SondInputViewModel, 4 to PressInputViewModel and 5 to
                    // CO2InputViewModel. Any other number throws, and inputs keeps the view models
                    // already added before it.
                    if (input.Number < 4)
                    {
                        newInput = new SondInputViewModel(RootMainViewModel as MultiLoggerMenuMainVM, input, inputValues);
                    }
                    else if (input.Number == 4)
                    {
                        newInput = new PressInputViewModel(RootMainViewModel as MultiLoggerMenuMainVM, input);
                    }
                    else if (input.Number == 5)
                    {
                        newInput = new CO2InputViewModel(RootMainViewModel as MultiLoggerMenuMainVM, input);
                    }
                    else
                    {
                        throw new Exception(StrLocal.ExcMessage6);
                    }
                    // An input counts as set when its probe value is non-zero.
                    newInput.IsSet = input.Probe.DataValue != 0;
                    inputs.Add(newInput);
                }
                //calculated input
                CalculatedInputViewModel calculatedInput = new CalculatedInputViewModel(RootMainViewModel as MultiLoggerMenuMainVM);
                // Every channel is visited, but only measuring channels are placed into an input
                // or the calculated entry.
                foreach (ChannelMultilogger channel in DataML.Channels)
                {
                    bool isCalculated = ConfUtils.IsMultiloggerChannelCalculated(channel.Type.DataValue);
                    // This running OR is replaced after the loop, where IsSet depends only on
                    // whether any channel was actually attached.
                    calculatedInput.IsSet |= isCalculated;
                    if (channel.Measuring)
                    {
                        // The channel is matched to an input by its Input number. When no input
                        // has that number, or its probe is flagged as not measured, an error is
                        // logged and the channel is left out.
                        var input = inputs.FirstOrDefault(w => w.InputData.Number == channel.Input);
                        if (input != null && !input.InputData.IsProbeNotMeasured)
                        {
                            ChannelViewModel newChannel = new ChannelViewModel(RootMainViewModel as MultiLoggerMenuMainVM, channel, this);
                            // The quantity text comes from the channel type combined with the
                            // owning input's probe value.
                            newChannel.Quantity = channel.Type.GetDescription(input.InputData.Probe.DataValue);
                            // Calculated channels go to the shared calculated entry even though
                            // they were matched to an input; all others go to the input they name.
                            if (isCalculated)
                            {
                                newChannel.IsCalculated = true;
                                calculatedInput.AddChannel(newChannel);
                            }
                            else
                            {
                                input.AddChannel(newChannel);
                            }
                        }
                        else
                        {
                            RootMainViewModel.RaiseLogMessageEvent(this, new LogMessageEventArgs(Melvitia.ServiceUtils.LogTypeEnum.Error, StrLocal.ExcMessage7, null));
                        }
                    }
                }
                // Example: with three calculated channel types present but none measuring, the OR
                // above gave true, and this line resets it to false.
                calculatedInput.IsSet = calculatedInput.Channels.Count > 0;
                // With no device inputs, no calculated entry is added, so the lookup helpers below
                // find nothing.
                if (DataML.Inputs.Count >0)
                    inputs.Add(calculatedInput);
            }
          
        }

        /// <summary>
        /// Returns true when any channel in the input's ChannelsClone matches a calculated channel
        /// by settings. It returns false when there is no calculated entry or the input has no
        /// channels.
        /// </summary>
        public bool ExistInCalculated(InputViewModel input)
        {
            bool result = false;

            CalculatedInputViewModel calculatedInput = null;
            // Only the lookup is locked; ContainsBySettings then runs outside the lock.
            lock (lockerInputs)
            {
                calculatedInput = inputs.FirstOrDefault(w => w is CalculatedInputViewModel) as CalculatedInputViewModel;
            }
            if (calculatedInput != null)
            {
                // The |= keeps looping after a match, so every channel is checked.
                foreach (var channel in input.ChannelsClone)
                {
                    result |= calculatedInput.ContainsBySettings(channel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false when no calculated entry exists.
        /// </summary>
        public bool ExistInCalculated(ChannelViewModel channel)
        {
            bool result = false;

            CalculatedInputViewModel calculatedInput = null;
            lock (lockerInputs)
            {
                calculatedInput = inputs.FirstOrDefault(w => w is CalculatedInputViewModel) as CalculatedInputViewModel;
            }
            if (calculatedInput != null)
            {
                result = calculatedInput.ContainsBySettings(channel);
            }

            return result;
        }

        /// <summary>
        /// Delegates to RemoveChannelWithChannelInSettings on the calculated entry. When there is
        /// no calculated entry, the call does nothing.
        /// </summary>
        public void RemoveChannelFromCalculated(ChannelViewModel channel)
        {
            CalculatedInputViewModel calculatedInput = null;
            lock (lockerInputs)
            {
                calculatedInput = inputs.FirstOrDefault(w => w is CalculatedInputViewModel) as CalculatedInputViewModel;
            }
            if (calculatedInput != null)
            {
                calculatedInput.RemoveChannelWithChannelInSettings(channel);
            }
        }
        #endregion Methods
    }
}
