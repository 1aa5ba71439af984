/*
 * View model for a numbered device input that shows a one-based input number and opens an
 * initialisation editor for it. InitInputCommand, run through DataML.FuncIsEditMode, marks the
 * root Inputs as initialising this input and builds a fresh InitInputViewModel. When the input is
 * already set, editInput copies its description, probe and channel quantities into that editor and
 * picks simple or advanced mode.
 */
using System;
using System.Linq;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.Ranges;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelsViewModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Settings;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Types;
using Microsoft.Win32;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels
{
    /// <summary>
    /// ViewModel dla zwykłych wejść 1-6 (styki) i ciśnienia
    /// </summary>
    public class Input1to6ViewModel : InputViewModel
    {
        private int inputNumber;

        /// <summary>
        /// The setter raises PropertyChanged only when the value actually changes.
        /// </summary>
        public int InputNumber
        {
            get
            {
                return inputNumber;
            }
            set
            {
                if (value != inputNumber)
                {
                    inputNumber = value;
                    OnPropertyChanged(nameof(InputNumber));
                }
            }
        }

        private InitInputViewModel initInputViewModel;

        public InitInputViewModel InitInputViewModel
        {
            get
            {
                return initInputViewModel;
            }

            set
            {
                initInputViewModel = value;
                OnPropertyChanged(nameof(InitInputViewModel));
            }
        }

        public Input1to6ViewModel(MultiLoggerMenuMainVM rootMainViewModel, DeviceInput input) : base(rootMainViewModel, input)
        {
            // Stored one-based, so a device input numbered 0 shows as 1; the field is written
            // directly, so no change notification is raised here.
            inputNumber = input.Number + 1;
            // This first editor is replaced each time InitInputCommand runs.
            initInputViewModel = new InitInputViewModel(RootMultiLoggerMainVM, this);

            initCommands();
        }

        public RelayCommand InitInputCommand { get; private set; }

        private void initCommands()
        {
            // The command parameter is ignored.
            InitInputCommand = new RelayCommand(o =>
                {
                    // The first delegate holds the initialisation steps; the second is empty, so
                    // the other branch does nothing.
                    DataML.FuncIsEditMode(delegate
                    {
                        RootMultiLoggerMainVM.Inputs.State = InputsStateEnum.init;
                        RootMultiLoggerMainVM.Inputs.ActualInput = this;
                        // A new editor is built on every run, so selections made in an earlier run
                        // are not carried over.
                        InitInputViewModel = new InitInputViewModel(RootMultiLoggerMainVM, this);

                        // Only an input that is already set has its current values copied in;
                        // otherwise the editor keeps what its constructor gave it.
                        if (IsSet)
                        {
                            editInput();
                        }
                    },
                    delegate { });
                });
        }

        private void editInput()
        {
            InitInputViewModel.Description = InputData.Description;
            InitInputViewModel.SelectedSond = InputData.Probe.DataValue;

            // ps stays true only while every quantity is used by at most one channel.
            bool ps = true;
            foreach (var quantity in InitInputViewModel.Quantities)
            {
                // Example: two channels of the same type give a count of 2, so ps becomes false
                // and advanced mode is used.
                ps &= channels.Where(w => w.ChannelData.Type.DataValue == quantity.ValueType).Count() < 2;
            }

            if (ps)
            {
                // In simple mode each channel ticks the quantity whose ValueType matches its type.
                InitInputViewModel.Mode = InitModeEnum.simple;
                lock (lockerChannels)
                {
                    foreach (var channel in channels)
                    {
                        var q = InitInputViewModel.Quantities.FirstOrDefault(w => w.ValueType == channel.ChannelData.Type.DataValue);
                        if (q != null)
                        {
                            q.IsSelected = true;
                        }
                    }
                }
            }
            else
            {
                // In advanced mode one entry is added per channel, so a type shared by two
                // channels appears twice in SelectedQuanties.
                InitInputViewModel.Mode = InitModeEnum.advanced;
                foreach (var channel in channels)
                {
                    InitInputViewModel.SelectedQuanties.Add(InitInputViewModel.Quantities.FirstOrDefault(w => w.ValueType == channel.ChannelData.Type.DataValue));
                }
            }
        }
    }
}
