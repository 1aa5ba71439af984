/*
 * Builds the whole multilogger configuration menu in its constructor. Each page pairs a view with
 * a viewmodel that receives this root object, and is wrapped in a menu item carrying a page ID.
 * The item is added either at top level or as a child of another item. Top-level order follows the
 * AddMenuItem calls: General, Record, Inputs, Alarm, then Ethernet only when the configuration has
 * an Ethernet interface, then Security, Summary, and Factory default only when a control is
 * supplied. The root keeps the inputs viewmodel, the date-time viewmodel and the summary panel for
 * later access. It builds its ranges model from the multilogger data and disposes the date-time
 * viewmodel after the base on Dispose.
 */
using Melvitia.Configuration.ConfigurationGUI.Views;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.AlarmViews;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.EthernetViews;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.GeneralViews;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.SecurityViews;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Common;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.AlarmViewModels;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.GeneralViewModels;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.SecurityViewModels;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.Ranges.MultiLogger;
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    public class MultiLoggerMenuMainVM : ConfMenuMainVM
    {
        /// <summary>
        /// Public dialog hooks that this class never assigns; they stay null until outside code
        /// sets them, so callers must check before invoking.
        /// </summary>
        public DialogYesNoDelegate Input_Init_RemoveExistChannelsDelegate;
        public DialogYesNoDelegate Input_Init_RemoveChannelIsInCalculatedDelegate;
        public DialogYesNoDelegate Input_ClearChannelsDelegate;
        public DialogOkDelegate Input_ClearChannelsWhenRecordControlledByBinaryDelegate;
        public DialogOkDelegateParam Input_Init_LotOfChannels;
        public DialogOkDelegateParam Input_Init_MustExistAtLestOneChannel;
        public DialogYesNoDelegate Input_RemoveChannelDelegate;

        /// <summary>
        /// Exposed through Inputs; InitInputs is run on it once during construction.
        /// </summary>
        private InputsSettingsViewModel inputs;
        /// <summary>
        /// Held in a field only so Dispose can release it.
        /// </summary>
        GeneralDateTimeViewModel generalDateTimeViewModel;
        /// <summary>
        /// Readonly and assigned once in the constructor; read through SummaryPnl.
        /// </summary>
        readonly Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.Summary summaryPnl;

        internal Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.Summary SummaryPnl => summaryPnl;
        internal InputsSettingsViewModel Inputs => inputs;

        /// <summary>
        /// Null when Data is not a ConfigurationMultiLogger; the constructor relies on it being
        /// non-null when it reads EthernetInterface.
        /// </summary>
        public ConfigurationMultiLogger DataML => Data as ConfigurationMultiLogger; 

        /// <summary>
        /// The base constructor runs first with the configuration data; each child viewmodel then
        /// gets this instance so it can reach DataML, Ranges and the root menu.
        /// </summary>
        public MultiLoggerMenuMainVM(ConfigurationViewEnum viewState, ConfigurationMultiLogger configurationData, System.Windows.Threading.Dispatcher mainDispatcher, byte changeTimeout, Melvitia.VisionDataModel.VisionDataModel visionDM, ContentControl factoryDefaultControl)
            : base(viewState, configurationData, mainDispatcher, changeTimeout, visionDM)

        {
            {
                //////////////////// General /////////////////////
                GeneralInformationContentPnl generalInformationContentPnlView = new GeneralInformationContentPnl();
                generalInformationContentPnlView.DataContext = new MultiLoggerConfCommonVM(this);
                MultiLoggerMenuItemVM generalMenuItem = new MultiLoggerMenuItemVM(generalInformationContentPnlView, ConfigPageMultiloggerIDs.generalInformation) { Title = Resources.StrLocal.GeneralTitle, Desc = Resources.StrLocal.GeneralDesc };
                AddMenuItem(generalMenuItem);

                // Reuses the information panel and its page ID, so the General parent and its
                // Information child both show the same view.
                generalMenuItem.AddChildItem(new MultiLoggerMenuItemVM(generalInformationContentPnlView, ConfigPageMultiloggerIDs.generalInformation) { Title = Resources.StrLocal.InformationTitle, Desc = Resources.StrLocal.InformationDesc });
                GeneralPreferencesContentPnl generalPreferencesContentPnlPnl = new GeneralPreferencesContentPnl();
                generalPreferencesContentPnlPnl.DataContext = new PreferencesViewModel(this);
                generalMenuItem.AddChildItem(new MultiLoggerMenuItemVM(generalPreferencesContentPnlPnl, ConfigPageMultiloggerIDs.generalPreferences) { Title = Resources.StrLocal.PreferencesTitle, Desc = Resources.StrLocal.PreferencesDesc });

                // Created before its view and kept in a field because Dispose must release it.
                generalDateTimeViewModel = new GeneralDateTimeViewModel(this);
                GeneralDateTimeContentPnl generalDateTimeContentDateTimeView = new GeneralDateTimeContentPnl();
                generalDateTimeContentDateTimeView.DataContext = generalDateTimeViewModel;
                MultiLoggerMenuItemVM generalDateTImeMenuItem = new MultiLoggerMenuItemVM(generalDateTimeContentDateTimeView, ConfigPageMultiloggerIDs.generalDateTime) { Title = Resources.StrLocal.DateTimeTitle, Desc = Resources.StrLocal.DateTimeDesc };
                generalMenuItem.AddChildItem(generalDateTImeMenuItem);

                // Built before its menu item so the same view can serve both the Advanced node and
                // its first child below.
                UserControl generalAdvancedView = new AdvancedGeneral() { DataContext = new AdvancedGeneralViewModel(this) };
                MultiLoggerMenuItemVM generalAdvancedMenu = new MultiLoggerMenuItemVM(generalAdvancedView, ConfigPageMultiloggerIDs.advancedGeneral) { Title = Resources.StrLocal.AdvancedTitle, Desc = Resources.StrLocal.AdvancedDesc };
                generalMenuItem.AddChildItem(generalAdvancedMenu);

                // Makes General the initially selected top-level entry.
                generalMenuItem.IsSelected = true;
                // The Misc child reuses generalAdvancedView and the advancedGeneral ID, mirroring
                // the parent.
                generalAdvancedMenu.AddChildItem(new MultiLoggerMenuItemVM(generalAdvancedView, ConfigPageMultiloggerIDs.advancedGeneral) { Title = Resources.StrLocal.AdvancedMiscTitle, Desc = Resources.StrLocal.AdvancedDesc });
                AdvancedPeripherals generalPeripheralsPnl = new AdvancedPeripherals();
                generalPeripheralsPnl.DataContext = new AdvancedPeripheralsViewModel(this);
                generalAdvancedMenu.AddChildItem(new MultiLoggerMenuItemVM(generalPeripheralsPnl, ConfigPageMultiloggerIDs.advancedPeripherals) { Title = Resources.StrLocal.PeripheralsTitle, Desc = Resources.StrLocal.PeripheralsDesc });

                //////////////////// Record /////////////////////
                RecordGeneralContentPnl recordGeneraContentpPnlView = new RecordGeneralContentPnl();
                // Record is a single top-level page with no child items.
                recordGeneraContentpPnlView.DataContext = new RecordGeneralViewModel(this);
                MultiLoggerMenuItemVM recordMenuItem = new MultiLoggerMenuItemVM(recordGeneraContentpPnlView, ConfigPageMultiloggerIDs.recordGeneral) { Title = Resources.StrLocal.RecordTitle, Desc = Resources.StrLocal.RecordDesc };
                AddMenuItem(recordMenuItem);

                //////////////////// Inputs /////////////////////
                inputs = new InputsSettingsViewModel(this);
                InputsSettingsView inputsSettingsView = new InputsSettingsView();
                inputsSettingsView.DataContext = inputs;
                MultiLoggerMenuItemVM inputsMenuItem = new MultiLoggerMenuItemVM(inputsSettingsView, ConfigPageMultiloggerIDs.inputs) { Title = Resources.StrLocal.InputsTitle, Desc = Resources.StrLocal.InputsDesc };
                // The inputs are initialised after the viewmodel is bound to its view and before
                // the menu item is added; later access goes through Inputs.
                inputs.InitInputs();
                AddMenuItem(inputsMenuItem);

                //////////////////// Alarm /////////////////////
                UserControl alarmSignalizationView = new AlarmSignalization() { DataContext = new AlarmSignalizationViewModel(this) };
                // The Alarm parent shows the signalization view, and its first child reuses that
                // same view and page ID.
                MultiLoggerMenuItemVM alarmSignalizationMenu = new MultiLoggerMenuItemVM(alarmSignalizationView, ConfigPageMultiloggerIDs.alarmSignalization) { Title = Resources.StrLocal.AlarmEventsTitle, Desc = Resources.StrLocal.AlarmEventsDesc };
                AddMenuItem(alarmSignalizationMenu);
                alarmSignalizationMenu.AddChildItem(new MultiLoggerMenuItemVM(alarmSignalizationView, ConfigPageMultiloggerIDs.alarmSignalization) { Title = Resources.StrLocal.SignalizationTitle, Desc = Resources.StrLocal.SignalizationDesc });
                AlarmPreferencesView alarmPreferencesPnl = new AlarmPreferencesView();
                // A plain common viewmodel; every MultiLoggerConfCommonVM created here adds its
                // own handler to XPort.PropertyChanged.
                alarmPreferencesPnl.DataContext = new MultiLoggerConfCommonVM(this);
                alarmSignalizationMenu.AddChildItem(new MultiLoggerMenuItemVM(alarmPreferencesPnl, ConfigPageMultiloggerIDs.alarmPreferences) { Title = Resources.StrLocal.PreferencesTitle, Desc = Resources.StrLocal.PreferencesDesc2 });
                AlarmMute alarmMutePnl = new AlarmMute();
                alarmMutePnl.DataContext = new AlarmMuteViewModel(this);
                alarmSignalizationMenu.AddChildItem(new MultiLoggerMenuItemVM(alarmMutePnl, ConfigPageMultiloggerIDs.alarmMute) { Title = Resources.StrLocal.MuteOfSignalizationTitle, Desc = Resources.StrLocal.MuteOfSignalizationDesc });
                AlarmMemoryOccupation alarmMemoryOccupationPnl = new AlarmMemoryOccupation();
                alarmMemoryOccupationPnl.DataContext = new AlarmMemoryAccupationViewModel(this);
                alarmSignalizationMenu.AddChildItem(new MultiLoggerMenuItemVM(alarmMemoryOccupationPnl, ConfigPageMultiloggerIDs.alarmMemoryOccupation) { Title = Resources.StrLocal.MemoryOccupationTitle, Desc = Resources.StrLocal.MemoryOccupationDesc });
                AlarmSystemFailure alarmSystemFailurePnl = new AlarmSystemFailure();
                alarmSystemFailurePnl.DataContext = new AlarmSystemFailureViewModel(this);
                alarmSignalizationMenu.AddChildItem(new MultiLoggerMenuItemVM(alarmSystemFailurePnl, ConfigPageMultiloggerIDs.alarmSystemFailure) { Title = Resources.StrLocal.SystemFailureTitle, Desc = Resources.StrLocal.SystemFailureDesc });


                //////////////////// Ethernet /////////////////////
                if (DataML.EthernetInterface)
                {
                    // EthernetInterface is read once here, so the Ethernet branch and its submenus
                    // exist only if the flag was true when the menu was built.
                    EthernetGeneral ethernetGeneralView = new EthernetGeneral() { DataContext = new MultiLoggerConfCommonVM(this) };
                    MultiLoggerMenuItemVM ethernetGeneralMenu = new MultiLoggerMenuItemVM(ethernetGeneralView, ConfigPageMultiloggerIDs.ethernetGeneral) { Title = Resources.StrLocal.EthernetTitle, Desc = Resources.StrLocal.EthernetDesc };
                    AddMenuItem(ethernetGeneralMenu);
                    ethernetGeneralMenu.AddChildItem(new MultiLoggerMenuItemVM(ethernetGeneralView, ConfigPageMultiloggerIDs.ethernetGeneral) { Title = Resources.StrLocal.GeneralTitle, Desc = Resources.StrLocal.GeneralDesc2 });
                    UserControl ethernetEmailView = new EthernetEmail() { DataContext = new EmailGeneralMenuItemViewModel(this) };
                    // Email forms a third menu level: its children are added first, then the node
                    // itself is attached under Ethernet.
                    MultiLoggerMenuItemVM ethernetEmailMenu = new MultiLoggerMenuItemVM(ethernetEmailView, ConfigPageMultiloggerIDs.ethernetEmailGeneral) { Title = Resources.StrLocal.EmailTitle, Desc = Resources.StrLocal.EmailDesc };
                    ethernetEmailMenu.AddChildItem(new MultiLoggerMenuItemVM(ethernetEmailView, ConfigPageMultiloggerIDs.ethernetEmailGeneral) { Title = Resources.StrLocal.GeneralTitle, Desc = Resources.StrLocal.GeneralDesc3 });
                    UserControl ethernetEmailRecipientsView = new EthernetEmailRecipients() { DataContext = new EmailRecipientsViewModel(this) };
                    ethernetEmailMenu.AddChildItem(new MultiLoggerMenuItemVM(ethernetEmailRecipientsView, ConfigPageMultiloggerIDs.ethernetEmailRecipients) { Title = Resources.StrLocal.RecipientsTitle, Desc = Resources.StrLocal.RecipientsDescEmail });
                    UserControl ethernetEmailPreferencesView = new EthernetEmailPreferences() { DataContext = new EthernetEmailPreferencesViewModel(this) };
                    ethernetEmailMenu.AddChildItem(new MultiLoggerMenuItemVM(ethernetEmailPreferencesView, ConfigPageMultiloggerIDs.ethernetEmailPreferences) { Title = Resources.StrLocal.PreferencesTitle, Desc = Resources.StrLocal.PreferencesDesc3 });
                    // Placed between the Ethernet general child and Datalink, which sets its
                    // position among the siblings.
                    ethernetGeneralMenu.AddChildItem(ethernetEmailMenu);
                    EthernetDataLink ethernetDatalinkPnl = new EthernetDataLink();
                    ethernetDatalinkPnl.DataContext = new EthernetDataLinkViewModel(this);
                    ethernetGeneralMenu.AddChildItem(new MultiLoggerMenuItemVM(ethernetDatalinkPnl, ConfigPageMultiloggerIDs.ethernetDataLink) { Title = Resources.StrLocal.DatalinkTitle, Desc = Resources.StrLocal.DatalinkDesc });
                    EthernetMoreServices ethernetMoreServicesPnl = new EthernetMoreServices();
                    // Another shared-style common viewmodel, so this page also tracks
                    // NetMaskIPVisible.
                    ethernetMoreServicesPnl.DataContext = new MultiLoggerConfCommonVM(this);
                    ethernetGeneralMenu.AddChildItem(new MultiLoggerMenuItemVM(ethernetMoreServicesPnl, ConfigPageMultiloggerIDs.ethernetMoreServices) { Title = Resources.StrLocal.OtherServicesTitle, Desc = Resources.StrLocal.OtherServicesDesc });

                }


                //////////////////// Security /////////////////////
                SecurityGeneral securityGeneralcPnl = new SecurityGeneral();
                securityGeneralcPnl.DataContext = new SecurityGeneralViewModel(this);
                MultiLoggerMenuItemVM securityGeneralMenuItem = new MultiLoggerMenuItemVM(securityGeneralcPnl, ConfigPageMultiloggerIDs.securityGeneral) { Title = Resources.StrLocal.SecurityTitle, Desc = Resources.StrLocal.SecurityTitle };
                AddMenuItem(securityGeneralMenuItem);

                //////////////////// Summary /////////////////////
                summaryPnl = new Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.Summary();
                // Kept local, yet the selection handler below captures it, so it lives as long as
                // the menu item.
                SummaryViewModel summaryVM = new SummaryViewModel(this);
                summaryPnl.DataContext = summaryVM;
                // Summary has no dedicated page ID and uses unknown, as the factory default item
                // does.
                var summaryMenuItem = new MultiLoggerMenuItemVM(summaryPnl, ConfigPageMultiloggerIDs.unknown) { Title = Resources.StrLocal.SummaryTitle, Desc = Resources.StrLocal.SummaryDesc };
                AddMenuItem(summaryMenuItem);
                // The anonymous method has no parameter list, so it fits the event's delegate type
                // and ignores its arguments; each selection of Summary calls OnSelectMenuItem.
                summaryMenuItem.SelectedItemEvent += delegate
                {
                    summaryVM.OnSelectMenuItem();
                };
            }

            // Without a supplied control the factory default entry is left out; when present it
            // comes last, after Summary.
            if (factoryDefaultControl != null)
            {

                OnlyContentView contentFactoryDefaultView = new OnlyContentView();
                // The generic content view gets its content through FactoryDefaultViewModel, which
                // wraps the supplied control.
                contentFactoryDefaultView.DataContext = new FactoryDefaultViewModel(this, factoryDefaultControl);
                var factoryDefaultMenuItem = new MultiLoggerMenuItemVM(contentFactoryDefaultView, ConfigPageMultiloggerIDs.unknown) { Title = Resources.StrLocal.FactoryDefaultTitle, Desc = Resources.StrLocal.FactoryDefaultDesc };
                AddMenuItem(factoryDefaultMenuItem);
            }
        }

        /// <summary>
        /// Replaces the ranges with a multilogger model built from DataML; RecordGeneralViewModel
        /// casts Ranges to this type and would throw if this override did not set it.
        /// </summary>
        internal override void InitRanges()
        {
            ranges = new MultiLoggerRangesModel(DataML);
        }

        public override void Dispose()
        {
            base.Dispose();

            // Released after the base cleanup; the other child viewmodels created in the
            // constructor are not disposed here.
            generalDateTimeViewModel.Dispose();
        }
    }
}
