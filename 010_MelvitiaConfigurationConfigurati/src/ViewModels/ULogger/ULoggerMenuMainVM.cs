/*
 * Builds the page menu for configuring a ULogger device. Each page pairs a view with its view
 * model, and the constructor adds it through AddMenuItem or nests it under a parent with
 * AddChildItem. A GasmonCO2 device gets a flat list of general, start, alarm and summary pages.
 * Any other kind gets a tree whose modem, GPRS and security branches depend on the modem flag and
 * on firmware-version checks. The summary panel and the simple view come last in each branch and
 * reuse view models built earlier. Either kind may end with a factory-default page, and Dispose
 * releases the view models held in fields.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Common;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.AlarmViewModels;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.CO2MonitorVMs;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views;
using Melvitia.Configuration.ConfigurationGUI.Views.Common;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.AlarmViews;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.CO2MonitorViews;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.GeneralViews;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.ModemViews;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Configuration.Types.Ranges.ULogger;
using Melvitia.Types;
using Melvitia.VisionCommon;
using Melvitia.VisionDataModel;
using Melvitia.Configuration.ConfigurationGUI.Resources;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    /// <summary>
    /// ViewModel pro MenuMainView
    /// </summary>
    public class ULoggerMenuMainVM : ConfMenuMainVM
    {


        #region Fields


        /// <summary>
        /// Set only for non-CO2 devices and stays null for GasmonCO2. The same instance backs the
        /// date-time page and the simple view.
        /// </summary>
        GeneralDateTimeViewModel generalDateTimeVM;


        /// <summary>
        /// Set only for GasmonCO2 devices. One instance is shared by the general page and the CO2
        /// simple view, so both show the same state.
        /// </summary>
        private CO2MonitorVMs.GeneralVM generalVM;
        /// <summary>
        /// Assigned in both branches, so it always refers to whichever summary panel was built
        /// last.
        /// </summary>
        private UserControl summaryPnl;

        /// <summary>
        /// Stays null for GasmonCO2 devices, so ChannelsVM returns null for them.
        /// </summary>
        ChannelsViewModel channelsVM;
        /// <summary>
        /// Created only when a modem is included and the firmware check at the GPRS block passes.
        /// Otherwise it stays null and is handed to ULoggerSimpleVM as null.
        /// </summary>
        ModemGprsSendingViewModel modemGprsSendingVM;

        #endregion Fields


        #region Properties

        /// <summary>
        /// Starts false; any caller can change it through the public setter.
        /// </summary>
        public bool BinarAndCounterChannelsReferenceCheckingInProgress { get; set; } = false;

        internal UserControl SummaryPnl
        {
            get
            {
                return summaryPnl;
            }
        }

        public ChannelsViewModel ChannelsVM
        {
            get
            {
                return channelsVM;
            }
        }

        /// <summary>
        /// Konfigurace ULoggeru
        /// </summary>
        public ConfigurationULogger DataUL
        {
            get
            {
               // The as cast yields null rather than throwing when Data holds another
               // configuration type, so callers such as the constructor rely on Data being a
               // ConfigurationULogger.
               return Data as ConfigurationULogger;
            }
        }


        #endregion Properties


        #region Constructors


        public ULoggerMenuMainVM(ConfigurationViewEnum viewState, ConfigurationULogger configurationData, Dispatcher mainDispatcher, byte changeTimeout, VisionDataModel.VisionDataModel visionDM, ContentControl factoryDefaultControl, UserRoleEnum userRole = UserRoleEnum.noSecure)
            : base(viewState, configurationData, mainDispatcher, changeTimeout, visionDM, userRole)
        {
            UserControl pnl = null;
            CanChangeMode = true;

            // The device kind decides the whole page set: GasmonCO2 takes the first branch and
            // every other kind takes the second.
            if (configurationData.DevKind == DeviceKindEnum.GasmonCO2)
            {
                #region CO2 Monitor

                generalVM = new GeneralVM(this);
                pnl = new GeneralPnl() { DataContext = generalVM };
                // Marking this item selected makes the general page the one shown first for CO2
                // monitors.
                AddMenuItem(new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.generalInformation)
                {
                    Title = StrLocal.GeneralTitle,
                    Desc = StrLocal.InformationDesc,
                    IsSelected = true
                }
                );

                var fr = new DeviceStartVM(this);
                pnl = new DeviceStartPnl() { DataContext = fr };
                AddMenuItem(new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.generalPreferences)
                {
                    Title = StrLocal.DeviceStartTitle,
                    Desc = StrLocal.DeviceStartDesc
                }
                );

                var vmAlarm = new AlarmSettingsVM(this);
                pnl = new AlarmSettingsPnl() { DataContext = vmAlarm };
                AddMenuItem(new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.alarmPreferences)
                {
                    Title = StrLocal.AlarmSettingsTitle,
                    Desc = StrLocal.AlarmSettingsDesc
                }
                );

                //summary part
                summaryPnl = new SummaryCMon();
                // The summary receives the same AlarmSettingsVM instance as the alarm page, so it
                // reflects edits made there without copying data.
                summaryPnl.DataContext = new SummaryCMonVM(this, vmAlarm);
                // The summary has no dedicated page ID and is registered as unknown.
                var summaryMM = new ULoggerMenuItemVM(summaryPnl, ConfigPageULoggerIDs.unknown) { Title = StrLocal.SummaryTitle, Desc = StrLocal.SummaryDesc };
                AddMenuItem(summaryMM);

                // The simple view is built from the same alarm and general view models as the full
                // menu, so both views edit one shared state.
                SimpleView = new ULoggerCO2MonitorSimpleView() { DataContext = new ULoggerCO2MonitorSimpleVM(this, vmAlarm, generalVM) };
                #endregion CO2 Monitor
            }
            else
            {
                #region Obecné

                // This panel is given to the parent item here and to its first child on the next
                // lines, so selecting either one shows the same content.
                pnl = new GeneralInformationPnl() { DataContext = new ULoggerConfCommonVM(this) };
                var GeneralMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.generalInformation) { Title = StrLocal.GeneralTitle, Desc = StrLocal.GeneralDesc };
                AddMenuItem(GeneralMM);

                var generalInformationMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.generalInformation) { Title = StrLocal.InformationTitle, Desc = StrLocal.InformationDesc, };
                GeneralMM.AddChildItem(generalInformationMM);

                pnl = new GeneralPreferencesPnl() { DataContext = new GeneralPreferencesViewModel(this) };
                var generalPreferencesMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.generalPreferences) { Title = StrLocal.PreferencesTitle, Desc = StrLocal.PreferencesDesc4 };
                GeneralMM.AddChildItem(generalPreferencesMM);

                generalDateTimeVM = new GeneralDateTimeViewModel(this);
                pnl = new GeneralDateTimePnl() { DataContext = generalDateTimeVM };
                var generalDateTimeMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.generalDateTime) { Title = StrLocal.DateTimeTitle, Desc = StrLocal.DateTimeDesc };
                GeneralMM.AddChildItem(generalDateTimeMM);

                pnl = new GeneralAdvancedLCDPnl() { DataContext = new GeneralAdvancedLCDViewModel(this) };
                var generalAdvancedLCDMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.generalAdvancedLCD) { Title = StrLocal.AdvancedTitle, Desc = StrLocal.ULoggerAdvancedDesc };
                AddMenuItem(generalAdvancedLCDMM);

                // The LCD child reuses the panel of its parent advanced item, following the same
                // parent-and-first-child pattern as the general group.
                var lcdMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.generalAdvancedLCD) { Title = StrLocal.LCDDisplayTitle, Desc = StrLocal.LCDDisplayDesc };
                generalAdvancedLCDMM.AddChildItem(lcdMM);

                pnl = new GeneralAdvancedMiscellaneousPnl() { DataContext = new GeneralAdvancedMiscellaneousViewModel(this) };
                var miscMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.generalAdvancedMiscellaneous) { Title = StrLocal.AdvancedMiscTitle, Desc = StrLocal.AdvancedMiscULDesc };
                generalAdvancedLCDMM.AddChildItem(miscMM);

                // Selection is set only after all children are attached, so the general group is
                // the initial selection for non-CO2 devices.
                GeneralMM.IsSelected = true;

                #endregion Obecné


                #region Data

                pnl = new RecordContentPnl() { DataContext = new RecordViewModel(this) };
                var recordMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.record) { Title = StrLocal.RecordTitle, Desc = StrLocal.RecordDesc };
                AddMenuItem(recordMM);

                #endregion Data


                #region Channels

                // Kept in a field so the ChannelsVM property and the simple view use this same
                // instance.
                channelsVM = new ChannelsViewModel(this);
                ChannelsContentPnl channelsCP = new ChannelsContentPnl();
                channelsCP.DataContext = this.channelsVM;

                ULoggerMenuItemVM channelsMM = new ULoggerMenuItemVM(channelsCP, ConfigPageULoggerIDs.channels) { Title = StrLocal.ChannelsTitle, Desc = StrLocal.ChannelsDesc };
                AddMenuItem(channelsMM);

                #endregion Channels


                #region Alarm

                pnl = new AlarmPreferencesPnl() { DataContext = new AlarmPreferencesViewModel(this) };
                var alarmMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.alarmPreferences) { Title = StrLocal.AlarmEventsTitle, Desc = StrLocal.AlarmEventsDesc };
                AddMenuItem(alarmMM);

                var alarmPreferencesMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.alarmPreferences) { Title = StrLocal.PreferencesTitle, Desc = StrLocal.PreferencesDesc2 };
                alarmMM.AddChildItem(alarmPreferencesMM);

                pnl = new AlarmMuteOfSignalingPnl() { DataContext = new AlarmMuteOfSignalingViewModel(this) };
                var alarmMuteOfSignalingMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.alarmMuteOfSignaling) { Title = StrLocal.MuteOfSignalizationTitle, Desc = StrLocal.MuteOfSignalizationDesc };
                alarmMM.AddChildItem(alarmMuteOfSignalingMM);

                pnl = new AlarmMemoryOccupationPnl() { DataContext = new AlarmMemoryOccupancyViewModel(this) };
                var alarmMemoryOccupationMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.alarmMemoryOccupancy) { Title = StrLocal.MemoryOccupationTitle, Desc = StrLocal.MemoryOccupationDesc };
                alarmMM.AddChildItem(alarmMemoryOccupationMM);

                pnl = new AlarmSystemFailurePnl() { DataContext = new AlarmSystemFailureViewModel(this) };
                var alarmSysFailureMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.alarmSystemFailure) { Title = StrLocal.SystemFailureTitle, Desc = StrLocal.SystemFailureDesc };
                alarmMM.AddChildItem(alarmSysFailureMM);

                #endregion Alarm


                #region Modem       

                // The modem group and all of its sub-pages appear only when the configuration
                // reports a modem.
                if (DataUL.ModemIncluded)
                {
                    //general
                    pnl = new ModemGeneralPnl() { DataContext = new ModemGeneralViewModel(this) };

                    string title = StrLocal.ModemGsmInternetGeneralTitle;
                    string desc = StrLocal.ModemGsmInternetGeneralDesc;
                    // For example, with IsMelvitia true and firmware at least 120, the description
                    // becomes the general modem text followed by ", " and the cloud-settings text.
                    if (TurtleConsts.Instance.IsMelvitia && !configurationData.IsFwLess120)
                        desc += ", " + StrLocal.ComtCloudsettings;

                    var modemGeneralMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.modemGeneral) { Title = title, Desc = desc };
                    AddMenuItem(modemGeneralMM);

                    // The SIM/PIN child shares the modem general panel and deliberately carries an
                    // empty description.
                    var modemGeneralGeneralMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.modemGeneral) { Title = StrLocal.SimPinSettings, Desc = "" };
                    modemGeneralMM.AddChildItem(modemGeneralGeneralMM);

                    //SMS
                    pnl = new ModemSMSGeneralPnl() { DataContext = new ModemSMSGeneralViewModel(this) };
                    var modemSmsGeneralMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.modemSMSGeneral) { Title = StrLocal.SMSTitle, Desc = StrLocal.SMSDesc };
                    modemGeneralMM.AddChildItem(modemSmsGeneralMM);

                    var modemSmsGeneralGeneralMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.modemSMSGeneral) { Title = StrLocal.GeneralTitle, Desc = StrLocal.SMSGeneralDesc };
                    modemSmsGeneralMM.AddChildItem(modemSmsGeneralGeneralMM);

                    pnl = new ModemSMSRecipientsPnl() { DataContext = new SMSRecipientsViewModel(this) };
                    var modemSmsRecipientsMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.modemSMSRecipients) { Title = StrLocal.RecipientsTitle, Desc = StrLocal.RecipientsDescSMS };
                    modemSmsGeneralMM.AddChildItem(modemSmsRecipientsMM);

                    pnl = new ModemKeepAliveSMSPnl() { DataContext = new ModemKeepAliveViewModel(this) };
                    var modemSmsKeepAliveMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.modemSMSKeepAlive) { Title = StrLocal.KeepAliveSMSTitle, Desc = StrLocal.KeepAliveSMSDesc };
                    modemSmsGeneralMM.AddChildItem(modemSmsKeepAliveMM);

                    //GPRS
                    if (!DataUL.IsFwEqualLess89)
                    {
                        // The GPRS pages are skipped when IsFwEqualLess89 is true, which leaves
                        // modemGprsSendingVM null.
                        pnl = new ModemGprsGeneralPnl() { DataContext = new ModemGprsGeneralViewModel(this) };
                        var modemGprsGeneralMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.modemGprsGeneral) { Title = StrLocal.GPRSTitle, Desc = StrLocal.GPRSDesc };
                        if (TurtleConsts.Instance.IsMelvitia && !configurationData.IsFwLess120)
                            modemGprsGeneralMM.Desc += ", " + StrLocal.ComtCloudsettings;
                        modemGeneralMM.AddChildItem(modemGprsGeneralMM);
                        var modemGprsGeneralGeneralMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.modemGprsGeneral) { Title = StrLocal.GeneralTitle, Desc = StrLocal.GPRSGeneralDesc };
                        modemGprsGeneralMM.AddChildItem(modemGprsGeneralGeneralMM);

                        modemGprsSendingVM = new ModemGprsSendingViewModel(this);
                        pnl = new ModemGprsSendingPnl() { DataContext = modemGprsSendingVM };
                        // The desc variable is reused and overwritten here. Under the same
                        // condition the cloud text is placed in front of the sending description
                        // rather than appended after it.
                        desc = StrLocal.GPRSDataSendingDesc;
                        if (TurtleConsts.Instance.IsMelvitia && !configurationData.IsFwLess120)
                            desc = StrLocal.ComtCloudsettings + ", " + StrLocal.GPRSDataSendingDesc;
                        var modemGprsSendingMM = new ULoggerMenuItemVM(pnl, ConfigPageULoggerIDs.modemGprsSending) { Title = StrLocal.GPRSDataSendingTitle, Desc =  desc };
                        modemGprsGeneralMM.AddChildItem(modemGprsSendingMM);
                    }
                }
                #endregion Modem

                #region Security

                // The security page is added only when IsFwLess117 is false.
                if (!DataUL.IsFwLess117)
                {
                    var securityViewModel = new UserSecurityVM(this);
                    var securityView = new UserSecurity() { DataContext = securityViewModel };
                    var securityMM = new ULoggerMenuItemVM(securityView, ConfigPageULoggerIDs.security) { Title = StrLocal.SecurityTitle, Desc = StrLocal.SecurityCredentials };
                    AddMenuItem(securityMM);
                }

                #endregion Security

                #region Summary

                
                // Added after every other page, so the summary comes last unless the
                // factory-default page follows it.
                summaryPnl = new Summary();
                summaryPnl.DataContext = new SummaryViewModel(this);
                var summaryUlM = new ULoggerMenuItemVM(summaryPnl, ConfigPageULoggerIDs.unknown) { Title = StrLocal.SummaryTitle, Desc = StrLocal.SummaryDesc };
                AddMenuItem(summaryUlM);

                // The field values are passed as they are, so channelsVM and generalDateTimeVM are
                // set here, while modemGprsSendingVM may be null.
                SimpleView = new ULoggerSimpleView() { DataContext = new ULoggerSimpleVM(this, channelsVM, modemGprsSendingVM, generalDateTimeVM) };

                #endregion Summary
            }

            // This check runs after either branch, so both device kinds can get the
            // factory-default page as their final menu item.
            if (factoryDefaultControl != null)
            {
                #region Factory default parametrs
                OnlyContentView view = new OnlyContentView();
                view.DataContext = new ULoggerFactoryDefaultVM(this, factoryDefaultControl);
                ULoggerMenuItemVM tm = new ULoggerMenuItemVM(view, ConfigPageULoggerIDs.unknown) { Title = StrLocal.FactoryDefaultTitle, Desc = StrLocal.FactoryDefaultDesc };
                AddMenuItem(tm);
                #endregion Factory default parametrs
            }
        }

        /// <summary>
        /// Creates the range model from DataUL, so Data must already hold a ConfigurationULogger
        /// when this runs.
        /// </summary>
        internal override void InitRanges()
        {
            ranges = new ULoggerRangesModel(DataUL);
        }

        #endregion Constructors


        #region Methods


        /// <summary>
        /// The base cleanup runs first. The null-conditional calls are needed because each branch
        /// sets only one of generalDateTimeVM and generalVM. The GPRS sending view model is only
        /// released, not disposed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            generalDateTimeVM?.Dispose();
            generalVM?.Dispose();
            modemGprsSendingVM = null;
        }

        #endregion Methods
    }
}
