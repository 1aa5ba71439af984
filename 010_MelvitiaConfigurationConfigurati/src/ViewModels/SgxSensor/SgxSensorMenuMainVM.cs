/*
 * Root view model for the SGX sensor configuration. The constructor builds three menu pages in
 * order (general, channels and summary), each pairing a view with its view model, and then a
 * simple view. The single ChannelsViewModel is shared by the channels page, the summary and the
 * simple view. InitRanges replaces the ranges model with one built from the current configuration
 * data.
 */
using Melvitia.Configuration.ConfigurationGUI.Views;
using Melvitia.Configuration.ConfigurationGUI.Views.SgxSensor;
using Melvitia.Configuration.Types.Ranges.SgxSensor;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.GUICompoment.GUICompomentBasic.Menu;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Reports.ReportConfig;
using Melvitia.VisionDataModel;
using System.Windows.Controls;
using System.Windows.Threading;
using SummaryView = Melvitia.Configuration.ConfigurationGUI.Views.SgxSensor.Summary;
using GeneralView = Melvitia.Configuration.ConfigurationGUI.Views.SgxSensor.GeneralInformationPnl;
using StrLocal=Melvitia.Configuration.ConfigurationGUI.Resources.StrLocal;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor
{
    /// <summary>
    /// 
    /// Main view model class for managing all SGX SENSOR requests. 
    /// 
    /// </summary>
    public class SgxSensorMenuMainVM : ConfMenuMainVM
    {
        #region  Private, helper members

        /// <summary>
        /// Kept so that the summary view model can find the named ListBox inside this view.
        /// </summary>
        private UserControl summaryPnl;
        private ChannelsViewModel channelsVM;
        #endregion

        #region Public, Helper members

        internal UserControl SummaryPnl => summaryPnl;
        /// <summary>
        /// Channel View models kolekce.
        /// </summary>
        public ChannelsViewModel ChannelsVM => channelsVM;

        /// <summary>
        /// Common data section as configuration
        /// </summary>
        public ConfigurationSgxSensor DataSgx => Data as ConfigurationSgxSensor;
        #endregion

        public SgxSensorMenuMainVM(ConfigurationViewEnum viewState, ConfigurationSgxSensor configurationData, Dispatcher mainDispatcher, byte changeTimeout, VisionDataModel.VisionDataModel visionDM) :
        base(viewState, configurationData, mainDispatcher, changeTimeout, visionDM)
        {
            // Enables switching between display modes for this device type.
            CanChangeMode = true;

            // The general page is the one selected at start.
            GeneralView gvw = new GeneralView();
            gvw.DataContext = new GeneralViewModel(this);
            SgxSensorMenuItemVM itemGeneral = new SgxSensorMenuItemVM(gvw, ConfigPageSgxSensorIDs.generalInformation)
            {
                Title = StrLocal.GeneralTitle,
                Desc = StrLocal.GeneralDesc,
                IsSelected = true
            };
            AddMenuItem(itemGeneral);

            //------------------PODRUZNY VIEWMODEL S KANALY------------------

            channelsVM = new ChannelsViewModel(this);

            ChannelsContentPnl chVw = new ChannelsContentPnl();
            chVw.DataContext = channelsVM;
            SgxSensorMenuItemVM itemChannels = new SgxSensorMenuItemVM(chVw, ConfigPageSgxSensorIDs.channels)
            {
                Title = StrLocal.ChannelsTitle,
                Desc = StrLocal.ChannelsDesc
            };
            AddMenuItem(itemChannels);

            // The field must hold the view before SummaryViewModel is constructed, because that
            // constructor reads SummaryPnl and ChannelsVM to add one button per channel.
            summaryPnl = new SummaryView();
            ((SummaryView)summaryPnl).DataContext = new SummaryViewModel(this);
            // The summary page uses the unknown page ID; its channel buttons navigate to the
            // channels page instead.
            SgxSensorMenuItemVM itemSummary = new SgxSensorMenuItemVM(summaryPnl, ConfigPageSgxSensorIDs.unknown)
            {
                Title = StrLocal.SummaryTitle,
                Desc = StrLocal.SummaryDesc
            };
            AddMenuItem(itemSummary);

            // Receives the same channelsVM instance, so edits made in the simple view and on the
            // channels page act on the same objects.
            SimpleView = new Views.SgxSensor.SigfoxSimpleView()
            {
                DataContext = new SigfoxSimpleVM(this, channelsVM)
            };
        }

        ///<summary>
        /// Inicializuje a vytvoří rozsahy patřicí k tomuto zařízení. Je volána automaticky po povedeném načtení dat ze zařízení
        ///</summary>
        internal override void InitRanges()
        {
            // The ranges are derived from DataSgx as it is when this method is called.
            ranges = new SgxSensorRangesModel(DataSgx);
        }

        ///<summary>
        /// Uvolnuje alokované zdroje ve třídě
        ///</summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
