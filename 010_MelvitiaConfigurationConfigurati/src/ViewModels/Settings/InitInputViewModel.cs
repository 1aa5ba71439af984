/*
 * Lets the user pick a probe for one input and the quantities it should measure, then rebuilds
 * that input's channels. Changing the probe rebuilds Quantities and clears the advanced list.
 * Finish collects the chosen channel types for the current mode and checks the 16-channel total.
 * It then frees the input's old channels, writes the description and probe, and claims free
 * configuration channels for the new types. If the input already has channels, the host is asked
 * first and Finish runs only on its yes callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelsViewModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.Ranges;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Settings
{
    /// <summary>
    /// The input-init wizard of a Multilogger input: probe, description and the quantities (channel types)
    /// the input measures. Finishing replaces the input's channels with one channel per chosen quantity.
    /// </summary>
    public class InitInputViewModel : MultiLoggerConfCommonVM
    {
        /// <summary>
        /// The input being initialised; its data and channel list are changed only by Finish.
        /// </summary>
        readonly Input1to6ViewModel input;
        string description;
        byte selectedSond;
        InitModeEnum mode;
        ObservableCollection<QuantityModel> quantities;

        public string Description
        {
            get { return description; }
            set { if (description != value) { description = value; OnPropertyChanged(nameof(Description)); } }
        }

        /// <summary>
        /// Probe type of the input; choosing another one lists its quantities.
        /// </summary>
        public byte SelectedSond
        {
            get { return selectedSond; }
            set
            {
                // Choosing the same probe again changes nothing, so the current picks are kept.
                if (selectedSond != value)
                {
                    selectedSond = value;
                    OnPropertyChanged(nameof(SelectedSond));
                    InitQuantities();
                }
            }
        }

        public Dictionary<byte, string> Sonds { get { return input.InputData.Probe.DataDictionary; } }

        public InitModeEnum Mode
        {
            get { return mode; }
            set { if (mode != value) { mode = value; OnPropertyChanged(nameof(Mode)); } }
        }

        /// <summary>
        /// Simple mode: each quantity at most once, chosen by its IsSelected.
        /// </summary>
        public ObservableCollection<QuantityModel> Quantities { get { return quantities; } }

        /// <summary>
        /// Advanced mode: the quantities in channel order, a quantity may stand more than once.
        /// </summary>
        public ObservableCollection<QuantityModel> SelectedQuanties { get; private set; }

        public RelayCommand FinishCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public InitInputViewModel(MultiLoggerMenuMainVM rootMainViewModel, Input1to6ViewModel input) : base(rootMainViewModel)
        {
            this.input = input;
            // Fields are set directly so no change notifications fire during construction; the
            // wizard starts in simple mode from the input's stored description and probe.
            mode = InitModeEnum.simple;
            SelectedQuanties = new ObservableCollection<QuantityModel>();
            description = input.InputData.Description;
            selectedSond = input.InputData.Probe.DataValue;
            InitQuantities();

            FinishCommand = new RelayCommand(o =>
            {
                if (input.Channels.Count > 0)
                {
                    // Existing channels are about to be replaced, so the host delegate confirms
                    // first; the no callback does nothing and the wizard state stays as it is.
                    RootMultiLoggerMainVM.Input_Init_RemoveExistChannelsDelegate(y => Finish(), n => { });
                }
                else
                {
                    Finish();
                }
            });
            // Cancel only returns the inputs page to its list state; nothing on the input is
            // changed.
            CancelCommand = new RelayCommand(o => { RootMultiLoggerMainVM.Inputs.State = InputsStateEnum.list; });
        }

        void InitQuantities()
        {
            // One QuantityModel per data-table row whose ProbeType matches the selected probe; a
            // probe without rows gives an empty list.
            quantities = new ObservableCollection<QuantityModel>(
                MultiloggerDataTables.GetBindingInputsWithChannesl()
                    .Where(w => w.ProbeType == selectedSond)
                    .Select(w => new QuantityModel(w.Description, w.ChannelType)));
            // Advanced picks belong to the previous probe's quantities, so they are dropped with
            // them.
            SelectedQuanties.Clear();
            OnPropertyChanged(nameof(Quantities));
        }

        List<byte> ChosenTypes()
        {
            // Simple mode yields each ticked quantity once, in table order; advanced mode yields
            // the list order, skipping null slots and keeping repeats.
            if (mode == InitModeEnum.simple)
                return quantities.Where(w => w.IsSelected).Select(w => w.ValueType).ToList();
            return SelectedQuanties.Where(w => w != null).Select(w => w.ValueType).ToList();
        }

        void Finish()
        {
            List<byte> types = ChosenTypes();
            // Only measuring channels of other inputs count, since this input's channels are freed
            // below. Example: 12 such channels and 5 chosen types give 17, which is over 16, so
            // the host is told and nothing changes.
            int otherChannels = DataML.Channels.Count(w => w.Measuring && w.Input != input.InputData.Number);
            if (otherChannels + types.Count > 16)
            {
                RootMultiLoggerMainVM.Input_Init_LotOfChannels(types.Count);
                return;
            }

            // Iterates a clone because RemoveChannel changes the input's channel list; each
            // channel is first taken out of any calculated channel that uses it, then marked not
            // measuring.
            foreach (ChannelViewModel channel in input.ChannelsClone)
            {
                if (RootMultiLoggerMainVM.Inputs.ExistInCalculated(channel))
                    RootMultiLoggerMainVM.Inputs.RemoveChannelFromCalculated(channel);
                channel.ChannelData.Measuring = false;
                input.RemoveChannel(channel);
            }

            input.InputData.Description = description;
            input.InputData.Probe.DataValue = selectedSond;

            foreach (byte type in types)
            {
                // Takes the first configuration channel not measuring, which may be one freed
                // above; when none is left, the remaining types are skipped.
                ChannelMultilogger free = DataML.Channels.FirstOrDefault(w => !w.Measuring);
                if (free == null)
                    break;
                free.Input = input.InputData.Number;
                free.Type.DataValue = type;
                free.Measuring = true;
                // Defaults are applied by channel number after its input, type and measuring flag
                // are written.
                DataML.SetDefaultValueChannel(free.Number);
                ChannelViewModel channelVM = new ChannelViewModel(RootMultiLoggerMainVM, free, RootMultiLoggerMainVM.Inputs);
                channelVM.Quantity = free.Type.GetDescription(selectedSond);
                input.AddChannel(channelVM);
            }
            // A probe value of 0 leaves the input marked as not set, whatever channels were added.
            input.IsSet = selectedSond != 0;
            RootMultiLoggerMainVM.Inputs.State = InputsStateEnum.list;
        }
    }
}
