/*
 * Builds the navigation tree of configuration pages for a multilogger device and holds the state
 * those pages share. The constructor pairs each page view model with its UserControl view. It adds
 * top-level groups with AddMenuItem and nests pages under them with AddChildItem, so the tree's
 * shape is settled when construction ends. Which branches exist depends on the data and the mode:
 * Ethernet pages appear only when the configuration reports an Ethernet interface, and the
 * factory-default page only outside offline mode. Every page view model receives this instance,
 * through which it can reach DataML, the dialog delegates the view fills in, and the
 * factory-default event.
 */
using System;
using System.Windows.Threading;
using System.Windows.Controls;

using Melvitia.Configuration.ConfigurationGUI.Constants;
using Melvitia.Configuration.ConfigurationGUI.Models.MultiLogger;

using StrLocal = Melvitia.Configuration.ConfigurationGUI.Resources.StrLocal;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelsViewModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.GeneralViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.AlarmViewModels;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.GeneralViews;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.EthernetViews;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.AlarmViews;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.SecurityViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.SecurityViews;


namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    /// <summary>
    /// Identifies each configuration page. A group node and its first child carry the same ID
    /// because they show the same page, and pages without a dedicated entry (summary, factory
    /// default) use unknown.
    /// </summary>
    public enum ConfigPageIDs
    {
        // *** GENERAL ***
        unknown,
        generalInformation,
        generalPreferences,
        generalDateTime,
        advancedEnergy,
        advancedDeviceStart,
        advancedLCD,
        advancedPeripherals,
        advancedCalibration,

        //*** RECORD ***
        recordGeneral,
        recordAdvanced,
       
        //*** ALARM ***
        alarmSignalization,
        alarmPreferences,
        alarmMute,
        alarmMemoryOccupation,
        alarmSystemFailure,
       
        //*** SECURITY ***
        securityGeneral,

        //*** ETHERNET ***
        ethernetGeneral,
        ethernetEmailGeneral,
        ethernetEmailPreferences,
        ethernetSOAP,
        ethernetDataLink,
        ethernetWeb,
        ethernetModbus,
        ethernetSNMP,

        //*** INPUTS ***
        inputs,
    }

    /// <summary>
    /// Main view model for a multilogger configuration: it assembles the page tree, builds the
    /// range model from the multilogger data, and releases the date/time page on disposal.
    /// </summary>
    public class MultiLoggerMainViewModel : MainViewModel
    {
        #region event which is called from Menu Item
        //************************************
        // Factory default (the event is called from the factory default menu item)
        public event EventHandler FactoryDefaultEvent;
        /// <summary>
        /// Forwards a factory-default request from the menu to whatever handlers are subscribed,
        /// passing the caller's sender through. With no subscribers the event field is null and
        /// nothing happens.
        /// </summary>
        public void RaiseFactoryDefaultEvent(Object sender)
        {
            if (FactoryDefaultEvent != null) FactoryDefaultEvent(sender, new EventArgs());
        }
        #endregion
        //------------------------------------------

        #region delegate from viewmodel to view
        public DialogYesNoDelegate Input_Init_RemoveExistChannelsDelegate;
        /// <summary>
        /// Callbacks the view assigns so page view models can ask yes/no questions without
        /// referencing view types. Each stays null until the view sets it.
        /// </summary>
        public DialogYesNoDelegate Input_Init_RemoveChannelIsInCalculatedDelegate;
        public DialogYesNoDelegate Input_ClearChannelsDelegate;
        
        /// <summary>
        /// OK-only message callback, also supplied by the view.
        /// </summary>
        public DialogOkDelegate Input_ClearChannelsWhenRecordControlledByBinaryDelegate;
        
        /// <summary>
        /// OK-only message callbacks that take a parameter, supplied by the view like the others
        /// above.
        /// </summary>
        public DialogOkDelegateParam Input_Init_LotOfChannels;
        public DialogOkDelegateParam Input_Init_MustExistAtLestOneChannel;

        #endregion
        //------------------------------------------
       
        #region variables
        private InputsSettingsViewModel inputs;
        /// <summary>
        /// Read-only access to the inputs page, which the constructor creates and initialises
        /// before adding it to the menu.
        /// </summary>
        internal InputsSettingsViewModel Inputs { get { return inputs; } }

        /// <summary>
        /// Kept in a field, unlike the other pages, because Dispose must reach it after
        /// construction.
        /// </summary>
        private GeneralDateTimeViewModel generalDateTimeViewModel;

        #endregion
        //------------------------------------------

        #region Properties

        public Melvitia.Configuration.Types.Multilogger.ConfigurationMultiLogger DataML
        {
            // Typed view of the base class's Data. The as cast yields null if Data is not a
            // ConfigurationMultiLogger.
            get { return Data as Melvitia.Configuration.Types.Multilogger.ConfigurationMultiLogger;  }
        }
        #endregion
        //------------------------------------------

        #region init
        // ***************
        public MultiLoggerMainViewModel(ConfigurationViewEnum viewState, Melvitia.Configuration.Types.Multilogger.ConfigurationMultiLogger configurationData,
                                        System.Windows.Threading.Dispatcher mainDispatcher, byte changeTimeout) : base(viewState, configurationData, mainDispatcher, changeTimeout)
        {
            // General 
            //----------------            
            UserControl generalInformationView = new GeneralInformationContentPnl();
            // Root of the General group and the page selected when the window opens. Its view
            // instance is reused by its first child, so both entries display the same panel.
            MultiLoggerMenuItemViewModel gnrInfo = new MultiLoggerMenuItemViewModel(this, generalInformationView)
                {
                    ID = ConfigPageIDs.generalInformation,
                    Title = StrLocal.GeneralTitle,
                    Desc = StrLocal.GeneralDesc,
                    IsSelected = true,
                };
                
            AddMenuItem(gnrInfo);

            // Repeats the parent's ID and view, so the group's own page is also listed as its
            // first child.
            gnrInfo.AddChildItem(
                new MultiLoggerMenuItemViewModel(this, generalInformationView) 
                {
                    ID = ConfigPageIDs.generalInformation,
                    Title = StrLocal.InformationTitle,
                    Desc = StrLocal.InformationDesc,
                });

            gnrInfo.AddChildItem(new PreferencesViewModel(this, new GeneralPreferencesContentPnl())
                {
                    ID = ConfigPageIDs.generalPreferences,
                    Title = StrLocal.PreferencesTitle,
                    Desc = StrLocal.PreferencesDesc,
                });

            // Stored in generalDateTimeViewModel before being attached, so that Dispose can
            // release it later.
            generalDateTimeViewModel = new GeneralDateTimeViewModel(this, new GeneralDateTimeContentPnl())
            {
                ID = ConfigPageIDs.generalDateTime,
                Title = StrLocal.DateTimeTitle,
                Desc = StrLocal.DateTimeDesc,
            };
            gnrInfo.AddChildItem(generalDateTimeViewModel);

            // advanced
            UserControl advanceGenEnergyView = new AdvancedEnergy();
            // The Advanced node is nested under General rather than added at the top level, which
            // puts Energy, Device Start, LCD and Peripherals one level deeper.
            MultiLoggerMenuItemViewModel advanceItem = new AdvancedEnergyViewModel(this, advanceGenEnergyView)
            {
                ID = ConfigPageIDs.advancedEnergy,
                Title = StrLocal.AdvancedTitle,
                Desc = StrLocal.AdvancedDesc,
            };
            gnrInfo.AddChildItem(advanceItem);

            // Shares advanceGenEnergyView and the advancedEnergy ID with its parent, so Energy is
            // both the Advanced node's page and its first child.
            advanceItem.AddChildItem(new AdvancedEnergyViewModel(this, advanceGenEnergyView)
            {
                ID = ConfigPageIDs.advancedEnergy,
                Title = StrLocal.EnergyTitle,
                Desc = StrLocal.EnergyDesc,
            });

            advanceItem.AddChildItem(new AdvancedDeviceStartViewModel(this, new AdvancedDeviceStart())
            {
                ID = ConfigPageIDs.advancedDeviceStart,
                Title = StrLocal.DeviceStartTitle,
                Desc = StrLocal.DeviceStartDesc,
            });

            advanceItem.AddChildItem(new MultiLoggerMenuItemViewModel(this, new AdvancedLCDDisplay())
            {
                ID = ConfigPageIDs.advancedLCD,
                Title = StrLocal.LCDDisplayTitle,
                Desc = StrLocal.LCDDisplayDesc,
            });

            advanceItem.AddChildItem(new AdvancedPeripheralsViewModel(this, new AdvancedPeripherals())
            {
                ID = ConfigPageIDs.advancedPeripherals,
                Title = StrLocal.PeripheralsTitle,
                Desc = StrLocal.PeripheralsDesc,
            });

            //Record
            //----------------
           UserControl recordGeneralView = new RecordGeneralContentPnl();
           // Record is a single top-level page with no children.
           MultiLoggerMenuItemViewModel recordGeneral = new RecordGeneralViewModel(this, recordGeneralView)
           {
               ID = ConfigPageIDs.recordGeneral,
               Title = StrLocal.RecordTitle,
               Desc = StrLocal.RecordDesc,
           };
            AddMenuItem(recordGeneral);

            // Alarm     
            UserControl alarmSignalizationView = new AlarmSignalization();
            // Root of the Alarm group. Its view is created once and shared with the Signalization
            // child below.
            MultiLoggerMenuItemViewModel alarmSignalization = new AlarmSignalizationViewModel(this, alarmSignalizationView)
            {
                ID = ConfigPageIDs.alarmSignalization,
                Title = StrLocal.AlarmEventsTitle,
                Desc = StrLocal.AlarmEventsDesc,                
            };
            AddMenuItem(alarmSignalization);

            // Same view and ID as the group node, so selecting either one shows the signalization
            // panel.
            alarmSignalization.AddChildItem(new AlarmSignalizationViewModel(this, alarmSignalizationView)
            {
                ID = ConfigPageIDs.alarmSignalization,
                Title = StrLocal.SignalizationTitle,
                Desc = StrLocal.SignalizationDesc,
            });

            alarmSignalization.AddChildItem(new MultiLoggerMenuItemViewModel(this, new AlarmPreferencesView())
            {
                ID = ConfigPageIDs.alarmPreferences,
                Title = StrLocal.PreferencesTitle,
                Desc = StrLocal.PreferencesDesc2,
            });

            alarmSignalization.AddChildItem(new AlarmMuteViewModel(this, new Views.Multilogger.AlarmViews.AlarmMute())
            {
                ID = ConfigPageIDs.alarmMute,
                Title = StrLocal.MuteOfSignalizationTitle,
                Desc = StrLocal.MuteOfSignalizationDesc,
            });

            alarmSignalization.AddChildItem(new AlarmMemoryAccupationViewModel(this, new Views.Multilogger.AlarmViews.AlarmMemoryOccupation())
            {
                ID = ConfigPageIDs.alarmMemoryOccupation,
                Title = StrLocal.MemoryOccupationTitle,
                Desc = StrLocal.MemoryOccupationDesc,
            });
            
            alarmSignalization.AddChildItem(new AlarmSystemFailureViewModel(this, new Views.Multilogger.AlarmViews.AlarmSystemFailure())
            {
                ID = ConfigPageIDs.alarmSystemFailure,
                Title = StrLocal.SystemFailureTitle,
                Desc = StrLocal.SystemFailureDesc,
            });


            // Security
            //----------------------------
            UserControl securityGeneralView = new SecurityGeneral();
            // Security is a single top-level page.
            MultiLoggerMenuItemViewModel security = new SecurityGeneralViewModel(this, securityGeneralView)
            {
                ID = ConfigPageIDs.securityGeneral,
                Title = StrLocal.SecurityTitle,
                Desc = StrLocal.SecurityTitle,
            };
            AddMenuItem(security);              

            // The whole Ethernet branch, including the e-mail pages, is built only when the
            // configuration data reports the interface. Otherwise none of these menu items exist.
            if (DataML.EthernetInterface) // is HW interface supported?
            {

                // Shared by the Ethernet group node and its General child.
                UserControl ethernetGeneralView = new EthernetGeneral();
                MultiLoggerMenuItemViewModel ethernetItem = new MultiLoggerMenuItemViewModel(this, ethernetGeneralView)
                {
                   ID = ConfigPageIDs.ethernetGeneral,
                   Title = StrLocal.EthernetTitle,
                   Desc = StrLocal.EthernetDesc,
                };
                AddMenuItem(ethernetItem); 

                // Shows the same panel and ID as the Ethernet group node.
                ethernetItem.AddChildItem(new MultiLoggerMenuItemViewModel(this, ethernetGeneralView)
                {
                    ID = ConfigPageIDs.ethernetGeneral,
                    Title = StrLocal.GeneralTitle,
                    Desc = StrLocal.GeneralDesc2,
                });

               // email
                   
                UserControl ethernetEmailGeneral = new EthernetEmail();
                // Each e-mail view is created once. The e-mail group node and its General child
                // both use ethernetEmailGeneral, and the preferences page gets its own view.
                UserControl ethernetEmailPreferences = new EthernetEmailPreferences();

                MultiLoggerMenuItemViewModel etherneEmail = new EmailGeneralMenuItemViewModel(this, ethernetEmailGeneral)
                {
                    ID = ConfigPageIDs.ethernetEmailGeneral,
                    Title = StrLocal.EmailTitle,
                    Desc = StrLocal.EmailDesc,
                };

                MultiLoggerMenuItemViewModel etherneEmailGeneral = new EmailGeneralMenuItemViewModel(this, ethernetEmailGeneral)
                {
                    ID = ConfigPageIDs.ethernetEmailGeneral,
                    Title = StrLocal.GeneralTitle,
                    Desc = StrLocal.GeneralDesc3,
                };

                MultiLoggerMenuItemViewModel etherneEmailPreferences = new EthernetEmailPreferencesViewModel(this, ethernetEmailPreferences)
                {
                    ID = ConfigPageIDs.ethernetEmailPreferences,
                    Title = StrLocal.PreferencesTitle,
                    Desc = StrLocal.PreferencesDesc3,
                };

                // The e-mail node receives its two children before it is itself attached under the
                // Ethernet item, giving a three-level branch: Ethernet, E-mail, then General and
                // Preferences.
                etherneEmail.AddChildItem(etherneEmailGeneral);
                etherneEmail.AddChildItem(etherneEmailPreferences);
                ethernetItem.AddChildItem(etherneEmail);
                                      
                ethernetItem.AddChildItem(new EthernetDataLinkViewModel(this, new EthernetDataLink())
                {
                    ID = ConfigPageIDs.ethernetDataLink,
                    Title = StrLocal.DatalinkTitle,
                    Desc = StrLocal.DatalinkDesc,
                });                        

                ethernetItem.AddChildItem(new MultiLoggerMenuItemViewModel(this, new EthernetWeb())
                {
                    ID = ConfigPageIDs.ethernetWeb,
                    Title = StrLocal.WebTitle,
                    Desc = StrLocal.WebDesc,
                });

                ethernetItem.AddChildItem(new MultiLoggerMenuItemViewModel(this, new EthernetSNMP())
                {
                   ID = ConfigPageIDs.ethernetSNMP,
                   Title = StrLocal.SNMPTitle,
                   Desc = StrLocal.SNMPDesc,
                }); 
            }

           
            // Inputs
            inputs = new InputsSettingsViewModel(this, new InputsSettingsView())
            {
                ID = ConfigPageIDs.inputs,
                Title = StrLocal.InputsTitle,
                Desc = StrLocal.InputsDesc,                
            };
            // The inputs page is initialised before it enters the menu, after the earlier pages
            // and before Summary.
            inputs.InitInputs();
            AddMenuItem(inputs);
                  
            

           // Summary
              UserControl summaryView = new Summary();
            // Summary has no page ID of its own and uses unknown.
            MultiLoggerMenuItemViewModel summary = new SummaryViewModel(this, summaryView)
            {
               ID = ConfigPageIDs.unknown,
               Title = StrLocal.SummaryTitle,
               Desc = StrLocal.SummaryDesc,
            };
            AddMenuItem(summary);


            // FactoryDefault
            if (this.ViewState    != ConfigurationViewEnum.Offline)
            {
                // Factory default is added only when the view state is not Offline. In offline
                // mode this menu item does not exist.
                UserControl factoryDefaultView = new FactoryDefaultView();
                MultiLoggerMenuItemViewModel factoryDefault = new FactoryDefaultViewModel(this, factoryDefaultView)
                {
                   ID = ConfigPageIDs.unknown,
                   Title = StrLocal.FactoryDefaultTitle,
                   Desc = StrLocal.FactoryDefaultDesc,
                };
                AddMenuItem(factoryDefault);
            }           
        }
        #endregion
        //------------------------------------------

        #region ranges

        internal override void InitRanges()
        {
            // Replaces the base class's ranges with a multilogger-specific model built from the
            // current DataML.
            ranges = new MultiLoggerRangesModel(this.DataML);
        }
        #endregion // ranges
        //------------------------------------------

        public override void Dispose()
        {
            // Base cleanup runs first. The date/time page is then released explicitly because this
            // class holds it in a field.
            base.Dispose();

            // The only child page this class disposes directly. It is always non-null here,
            // because the constructor assigns it unconditionally.
            generalDateTimeViewModel.Dispose();
        }    
    }
}
