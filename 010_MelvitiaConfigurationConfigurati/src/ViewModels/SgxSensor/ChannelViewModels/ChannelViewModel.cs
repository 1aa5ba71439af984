/*
 * Wraps one SgxSensor channel for the channels page, holding its channel and sensor configuration,
 * the root view model used for modal dialogs and ranges, and one alarm view model per alarm index.
 */
using System;
using System.Linq;
using Melvitia.Configuration.ConfigurationGUI.Views.SgxSensor.ChannelViews;
using Melvitia.Configuration.Types.Ranges.SgxSensor;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor.ChannelViewModels
{
    /// <summary>
    /// One SgxSensor channel: its configuration, its two alarms (limits shown through the user recalculation)
    /// and whether it records. The last recording channel cannot be switched off: the conflict dialog says so.
    /// </summary>
    public class ChannelViewModel : ViewModelBase
    {
        /// <summary>
        /// Taken from the root's Ranges with an as cast, so it is null when the root holds another
        /// ranges model.
        /// </summary>
        protected SgxSensorRangesModel rangesModel;

        public ChannelSgxSensor ChanConf { get; private set; }
        public ConfigurationSgxSensor Conf { get; private set; }
        public ConfMenuMainVM RootMainViewModel { get; private set; }
        public SgxSensorConfCommonVM ParentVM { get; private set; }
        public AlarmWithUserRecalculationVM Alarm1VM { get; private set; }
        public AlarmWithUserRecalculationVM Alarm2VM { get; private set; }

        public bool Recording
        {
            get { return ChanConf.Recording; }
            set
            {
                // Switching off is refused when no other channel records. Example: channels 1 and
                // 2 with only 1 recording; unchecking 1 finds no other recorder and opens the
                // dialog.
                if (!value && !Conf.Channels.Any(o => o.Number != ChanConf.Number && o.Recording))
                {
                    RootMainViewModel.MainDispatcher.BeginInvoke((Action)(() =>
                    {
                        RootMainViewModel.ModalView = new ChannelSwitchConflictDialogView() { DataContext = new ChannelSwitchConflictDialogViewModel(this) };
                    }));
                    RootMainViewModel.IsModalView = true;
                    // Raised although nothing changed, so the bound control returns to the stored
                    // true value.
                    OnPropertyChanged(nameof(Recording));
                    return;
                }
                // Switching on, or off while another channel still records, is stored without
                // further checks.
                ChanConf.Recording = value;
                OnPropertyChanged(nameof(Recording));
            }
        }

        public ChannelViewModel(ChannelSgxSensor aChan, ConfigurationSgxSensor aConf, ConfMenuMainVM aRootMainMenuVM, SgxSensorConfCommonVM aParentVM)
        {
            ChanConf = aChan;
            Conf = aConf;
            RootMainViewModel = aRootMainMenuVM;
            ParentVM = aParentVM;
            rangesModel = aRootMainMenuVM.Ranges as SgxSensorRangesModel;
            // Index 0 is passed for Alarm1VM and index 1 for Alarm2VM, both over the same channel
            // and configuration.
            Alarm1VM = new AlarmWithUserRecalculationVM(aConf, aChan, 0, aRootMainMenuVM);
            Alarm2VM = new AlarmWithUserRecalculationVM(aConf, aChan, 1, aRootMainMenuVM);
        }
    }
}
