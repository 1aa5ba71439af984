/*
 * Builds the channel list for the logger configuration screen, wrapping each configured channel in
 * a view model chosen by its channel type, and lets the user activate further calculated channels.
 * Output_Average and Behavioral channels count as free while their formula is 255. The constructor
 * skips free channels, GetNextChannel returns the first free one, and AddCalculatedChannelCommand
 * claims it by setting formula 0 and appending a view model in edit state. Whenever the list
 * changes, every item refreshes its remove-button visibility, and CanAddCalculatedChannel is
 * recomputed after each addition, so adding is turned off once no free channel remains.
 */
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ChannelViewModels;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    /// <summary>
    /// ViewModel pro zobrazení a nastavení kanálu
    /// </summary>
    public class ChannelsViewModel : ULoggerConfCommonVM
    {
        /// <summary>
        /// The list bound by the view; its CollectionChanged handler is attached in the
        /// constructor.
        /// </summary>
        private ObservableCollection<ChannelViewModel> channels;
        private bool canAddComputedChannel;
        /// <summary>
        /// Used as a one-shot trigger when a channel is added; see AddCalculatedChannel.
        /// </summary>
        private bool scrollToBottom;

        /// <summary>
        /// Kanály ve výchozím systému
        /// </summary>
        public ObservableCollection<ChannelViewModel> Channels
        {
            get
            {
                return channels;
            }
            set
            {
                // Assigning here raises no property notification, and the CollectionChanged
                // handler is attached only to the collection created in the constructor.
                channels = value;
            }
        }
        /// <summary>
        /// True pokud je možné hzařadit dopočítaný kanál
        /// </summary>
        public bool CanAddCalculatedChannel
        {
            get
            {
                return canAddComputedChannel;
            }
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                canAddComputedChannel = value;
                OnPropertyChanged(nameof(CanAddCalculatedChannel));
            }
        }
        /// <summary>
        /// True pokud se dolu scrollovat při přidání
        /// </summary>
        public bool ScrollToBottom
        {
            get
            {
                return scrollToBottom;
            }
            set
            {
                scrollToBottom = value;
                OnPropertyChanged(nameof(ScrollToBottom));
            }
        }
        /// <summary>
        /// Viditelnost tlačítka pro přidání dopočítávaného kanálu 
        /// </summary>
        public Visibility AddCalculatedChannelBtnVisibility
        {
            get
            {
                // The button shows when the logger defines any Output_Average or Behavioral
                // channel, free or in use; whether a free one is left is reported separately by
                // CanAddCalculatedChannel.
                if (DataUL.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.Output_Average || ch.Type == ChannelTypeEnum.Behavioral) == null)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Konstruktor pro zobrazní upravu kanálu
        /// </summary>
        /// <param name="rootMainViewModel"></param>
        public ChannelsViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            channels = new ObservableCollection<ChannelViewModel>();
            // Adding or removing any channel can change which items may be removed, so every item
            // refreshes, not only the changed one.
            channels.CollectionChanged += (sender, e) =>
            {
                foreach (var item in channels)
                {
                    item.RefreshRemoveBtnVisibility();
                }
            };
            // One view model is built per configured channel, in configuration order; several
            // cases are grouped apart yet build the same class.
            foreach (var chanConf in DataUL.Channels)
            {
                switch (chanConf.Type)
                {
                    case ChannelTypeEnum.Temperature_External_Ni:
                    case ChannelTypeEnum.Temperature_External_Pt:
                        channels.Add(new CommonChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    case ChannelTypeEnum.Temperature_Sens_Ni_0:
                    case ChannelTypeEnum.Temperature_Sens_Ni_1:
                    case ChannelTypeEnum.Temperature_Sens_Ni_2:
                    case ChannelTypeEnum.Temperature_Sens_Ni_3:
                        channels.Add(new CommonChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    case ChannelTypeEnum.Temperature_Sens_Pt_0:
                    case ChannelTypeEnum.Temperature_Sens_Pt_1:
                    case ChannelTypeEnum.Temperature_Sens_Pt_2:
                    case ChannelTypeEnum.Temperature_Sens_Pt_3:
                        channels.Add(new CommonChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    // These types and the declared flowmeter types use BinarChannelViewModel.
                    case ChannelTypeEnum.Temperature_Ext_Ni_Vzduch0:
                    case ChannelTypeEnum.Temperature_Exp_Ni_Vzduch1:
                    case ChannelTypeEnum.Temperature_Ext_Ni_Vzduch2:
                    case ChannelTypeEnum.Temperature_Ext_Ni_Vzduch3:
                        {
                            channels.Add(new BinarChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                            break;
                        }
                    case ChannelTypeEnum.Flowmeter_Pelton_BetaDeklarovany:
                    case ChannelTypeEnum.Flowmeter_Flapper_BetaDeklarovany:
                        channels.Add(new BinarChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    // Counter and impulse types use CounterChannelViewModel.
                    case ChannelTypeEnum.Counter_Pelton_NasobnostReset4bit:
                    case ChannelTypeEnum.Counter_Pelton_NasobnostNemeritelna:
                    case ChannelTypeEnum.Counter_Flapper_NasobnostReset4bit:
                    case ChannelTypeEnum.Counter_Flapper_NasobnostNemeritelna:
                        channels.Add(new CounterChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    case ChannelTypeEnum.Counter_Assessing:
                    case ChannelTypeEnum.Binary_Impuls_Resetable:
                    case ChannelTypeEnum.Counter_Event:
                    case ChannelTypeEnum.Counter_Flapper_NasobnostReset14bit:
                        channels.Add(new CounterChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    case ChannelTypeEnum.Current:
                        channels.Add(new CommonChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    case ChannelTypeEnum.Binary_DigInput_MDR01:
                    case ChannelTypeEnum.Binary_DigInput_MDR02:
                        channels.Add(new CommonChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    case ChannelTypeEnum.Analog_Current_4_20:
                    case ChannelTypeEnum.Analog_Voltage_0_20:
                        channels.Add(new CommonChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    case ChannelTypeEnum.Temperature_Ext_Ni:
                    case ChannelTypeEnum.Temperature_Ext_Pt:
                        channels.Add(new CommonChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    // External probe types use ExtTempProbeChannelViewModel.
                    case ChannelTypeEnum.External_Temperature_Probe_Temp_type_A:
                    case ChannelTypeEnum.External_Temperature_Probe_Temp_type_B:
                    case ChannelTypeEnum.External_Temperature_Probe_Temp_type_F:
                    case ChannelTypeEnum.External_Temperature_Probe_Temp_type_G:
                    case ChannelTypeEnum.External_Temperature_Probe_Humidity:
                    case ChannelTypeEnum.External_Temperature_Probe_Temp_type_K:
                    case ChannelTypeEnum.External_Temperature_Probe_Rosa_type_A:
                    case ChannelTypeEnum.External_Temperature_Probe_Rosa_type_C:
                        channels.Add(new ExtTempProbeChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    case ChannelTypeEnum.Output_Average:
                    case ChannelTypeEnum.Behavioral:
                        // Calculated channels with formula 255 are free and stay hidden; a null
                        // Recalculation makes this comparison true, so such a channel is listed.
                        if (chanConf.Recalculation?.Formula != 255)//Look if channel is active, channle are active only if resource is asssigned to formula and resource is active
                        {
                            channels.Add(new CalculatedChannelVM(chanConf, DataUL, RootMainViewModel, this));
                        }
                        break;
                    // Thermocouple types use ThermocoupleChannelVM.
                    case ChannelTypeEnum.Analog_Temperature_K_Termocouple:
                    case ChannelTypeEnum.Analog_Temperature_N_Termocouple:
                    case ChannelTypeEnum.Analog_Temperature_J_Termocouple:
                    case ChannelTypeEnum.Analog_Temperature_T_Termocouple:
                        channels.Add(new ThermocoupleChannelVM(chanConf, DataUL, RootMainViewModel, this));
                        break;
                    // Any other type falls back to CommonChannelViewModel, so every configured
                    // channel gets a view model.
                    default:
                        channels.Add(new CommonChannelViewModel(chanConf, DataUL, RootMainViewModel, this));
                        break;
                }
            }
            // Evaluated once the list is built; the command itself is created next.
            CanAddCalculatedChannel = GetNextChannel() != null;
            AddCalculatedChannelCommand = new RelayCommand(AddCalculatedChannel);
        }

        /// <summary>
        /// Přikaz pro přidání dopočítaného kanálu
        /// </summary>
        public RelayCommand AddCalculatedChannelCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Metoda pro přidání dopočítaného kanálu ze seznamu volných kanálů
        /// </summary>
        /// <param name="obj"></param>
        private void AddCalculatedChannel(object obj)
        {
            // Once the list holds as many view models as the configuration has channels, nothing
            // more is added.
            if (channels.Count >= DataUL.Channels.Count)
            {
                return;
            }
            // The change runs through DataUL.FuncIsEditMode, and the second action passed does
            // nothing.
            DataUL.FuncIsEditMode(() =>
            {
                // Claims the first free calculated channel: measuring and recording are turned on
                // and the formula changes from 255 to 0, so GetNextChannel skips this channel from
                // now on.
                var newChannel = GetNextChannel();
                newChannel.Measuring = true;
                newChannel.Recording = true;
                newChannel.Recalculation.Formula = 0;
                // The new view model opens in Edit state and is appended at the end of the list.
                Channels.Add(new CalculatedChannelVM(newChannel, DataUL, RootMainViewModel, this)
                {
                    State = ChannelViewStateEnum.Edit
                });
                // Setting false first makes the following true a real change, so a binding that
                // reacts to true fires on every addition.
                ScrollToBottom = false;
                ScrollToBottom = true;
                // Recomputed because the channel just claimed is no longer free.
                CanAddCalculatedChannel = GetNextChannel() != null;
            },
            () =>
            {
                return;
            });
        }
        /// <summary>
        /// Metoda pro získání prvního volného dopočítávaného kanálu, kanál je volný pokud nemá přiřazený vzorec (hodnota 255)
        /// </summary>
        /// <returns></returns>
        internal ChannelULogger GetNextChannel()
        {
            // A channel with a null Recalculation is never returned, because the null-conditional
            // comparison with 255 is then false.
            return DataUL.Channels.FirstOrDefault(ch => (ch.Type == ChannelTypeEnum.Output_Average || ch.Type == ChannelTypeEnum.Behavioral) && ch.Recalculation?.Formula == 255);
        }
    }
}
