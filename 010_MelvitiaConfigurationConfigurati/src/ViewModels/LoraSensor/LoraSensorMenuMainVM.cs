/*
 * Serves as the root view model for LoRa sensor configuration. Its constructor builds the general,
 * channels and summary pages in display order and gives each panel its view model as DataContext.
 * It registers each page with AddMenuItem and then creates the simple view. The channels view
 * model is kept in a field and shared by the summary and the simple view. The order matters:
 * SummaryViewModel's constructor reads ChannelsVM and SummaryPnl, so both must be set before it
 * runs.
 */
using Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.VisionDataModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor
{
    public class LoraSensorMenuMainVM : ConfMenuMainVM
    {
        private UserControl summaryPnl;

        internal UserControl SummaryPnl
        {
            get { return summaryPnl; }
        }

        private ChannelsViewModel channelsVM;

        public ChannelsViewModel ChannelsVM
        {
            get { return channelsVM; }
        }

        public ConfigurationLoraSensor DataLora
        {
            get { return (Data as ConfigurationLoraSensor); }
        }

        public LoraSensorMenuMainVM(ConfigurationViewEnum viewState, ConfigurationLoraSensor configurationData,
            Dispatcher mainDispatcher, byte changeTimeout, VisionDataModel.VisionDataModel visionDM)
            : base(viewState, configurationData, mainDispatcher, changeTimeout, visionDM, Types.UserRoleEnum.admin)
        {
            CanChangeMode = true;
            UserControl pnlGeneral = new GeneralInformationPnl();
            pnlGeneral.DataContext = new GeneralViewModel(this);

            LoraSensorMenuItemVM menuGeneral =
                new LoraSensorMenuItemVM(pnlGeneral, ConfigPageLoraSensorIDs.generalInformation);
            menuGeneral.Title = Resources.StrLocal.GeneralTitle;
            menuGeneral.Desc = Resources.StrLocal.GeneralDesc;
            // The general page is the one selected initially.
            menuGeneral.IsSelected = true;

            AddMenuItem(menuGeneral);

            // Must run before the summary view model is created, because that constructor walks
            // ChannelsVM.Channels.
            this.channelsVM = new ChannelsViewModel(this);
            UserControl pnlChannels = new ChannelsContentPnl();
            pnlChannels.DataContext = this.channelsVM;

            LoraSensorMenuItemVM menuChanels =
                new LoraSensorMenuItemVM(pnlChannels, ConfigPageLoraSensorIDs.channels);
            menuChanels.Title = Resources.StrLocal.ChannelsTitle;
            menuChanels.Desc = Resources.StrLocal.ChannelsDesc;

            AddMenuItem(menuChanels);

            // Assigned before SummaryViewModel is constructed, because its constructor calls
            // FindName on this panel.
            summaryPnl = new Summary();
            summaryPnl.DataContext = new SummaryViewModel(this);

            LoraSensorMenuItemVM menuSummary =
                new LoraSensorMenuItemVM(summaryPnl, ConfigPageLoraSensorIDs.unknown);
            menuSummary.Title = Resources.StrLocal.SummaryTitle;
            menuSummary.Desc = Resources.StrLocal.SummaryDesc;

            AddMenuItem(menuSummary);

            // The simple view gets the same ChannelsViewModel instance as the channels page.
            this.SimpleView = new LoraSimpleView() { DataContext = new LoraSimpleVM(this, channelsVM) };
        }

        internal override void InitRanges()
        {
            // Builds the ranges from the current LoRa data. The interval texts on the general,
            // preferences and summary pages are looked up in these ranges.
            this.ranges = new LoraSensorRangesModel(DataLora);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
