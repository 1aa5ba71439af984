/*
 * Builds the RSLogger editor's page menu once in the constructor and selects the general page.
 * Each page pairs a content panel with a view model that shares this root and its configuration.
 * The date-and-time view model is kept in a field so Dispose can release it after the base has
 * been disposed. InitRanges builds the value ranges from the same configuration.
 */
using System.Windows.Threading;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger;
using Melvitia.Configuration.ConfigurationGUI.Views.RSLogger;
using Melvitia.Configuration.Types.RSLogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    /// <summary>
    /// Root of the RSLogger configuration editor: general, record, channels, display and signalization, device start,
    /// energy, date and time, security and summary pages. Device operations (clear a counter, reset min/max,
    /// cancel the alarm signalization) go to the host through the delegates.
    /// </summary>
    public class RSLoggerMenuMainVM : ConfMenuMainVM
    {
        /// <summary>
        /// Parameterless signature shared by the reset min/max and cancel-alarm-signalization
        /// handlers, which the host assigns.
        /// </summary>
        public delegate void DeviceOperationDelegate();

        public ClearCounterDelegate ClearCounterDelegate;
        public DeviceOperationDelegate ResetMinMaxDelegate;
        public DeviceOperationDelegate CancelAlarmSignalizationDelegate;

        private DateTimeViewModel dateTimeVM;

        public ConfigurationRSLogger ConfData
        {
            get { return Data as ConfigurationRSLogger; }
        }

        public RSLoggerMenuMainVM(ConfigurationViewEnum viewState, ConfigurationRSLogger configurationData, Dispatcher mainDispatcher, byte changeTimeout, VisionDataModel.VisionDataModel visionDM)
            : base(viewState, configurationData, mainDispatcher, changeTimeout, visionDM)
        {
            // Pages are added in menu order; AddPage returns the item so the first one can be
            // marked selected directly.
            AddPage(new GeneralContentPnl() { DataContext = new GeneralViewModel(this) }, ConfigPageRSLoggerIDs.general, Resources.StrLocal.GeneralTitle, Resources.StrLocal.GeneralDesc4).IsSelected = true;
            AddPage(new RecordContentPnl() { DataContext = new RecordViewModel(this) }, ConfigPageRSLoggerIDs.record, Resources.StrLocal.RecordTitle, Resources.StrLocal.RecordDesc);
            AddPage(new ChannelsContentPnl() { DataContext = new ChannelsViewModel(this) }, ConfigPageRSLoggerIDs.channels, Resources.StrLocal.ChannelsTitle, Resources.StrLocal.ChannelsDesc);
            AddPage(new DisplayAndSignalizationContentPnl() { DataContext = new DisplayAndSignalizationViewModel(this) }, ConfigPageRSLoggerIDs.displayAndSignalization, Resources.StrLocal.SignalizationTitle, Resources.StrLocal.SignalizationDesc);
            AddPage(new DeviceStartContentPnl() { DataContext = new DeviceStartViewModel(this) }, ConfigPageRSLoggerIDs.deviceStart, Resources.StrLocal.DeviceStartTitle, Resources.StrLocal.DeviceStartDesc);
            AddPage(new EnergyContentPnl() { DataContext = new EnergyViewModel(this) }, ConfigPageRSLoggerIDs.energy, Resources.StrLocal.EnergyTitle, Resources.StrLocal.EnergyDesc);
            // Created before its panel so the same instance is both the panel's DataContext and
            // the one released in Dispose.
            dateTimeVM = new DateTimeViewModel(this);
            AddPage(new DateTimeContentPnl() { DataContext = dateTimeVM }, ConfigPageRSLoggerIDs.datetime, Resources.StrLocal.DateTimeTitle, Resources.StrLocal.DateTimeDesc);
            AddPage(new SecurityContentPnl() { DataContext = new SecurityViewModel(this) }, ConfigPageRSLoggerIDs.security, Resources.StrLocal.SecurityTitle, Resources.StrLocal.SecurityDescRSLogger);
            // The summary page has no page-specific logic, so it binds to the shared base view
            // model over the same configuration.
            AddPage(new SummaryContentPnl() { DataContext = new RSLoggerConfCommonVM(this) }, ConfigPageRSLoggerIDs.summary, Resources.StrLocal.SummaryTitle, Resources.StrLocal.SummaryDesc);
        }

        /// <summary>
        /// Wraps a view in a menu item with its title and description, registers it through
        /// AddMenuItem, and returns it to the caller.
        /// </summary>
        private RSLoggerMenuItemVM AddPage(System.Windows.Controls.UserControl view, ConfigPageRSLoggerIDs pageID, string title, string desc)
        {
            var item = new RSLoggerMenuItemVM(view, pageID) { Title = title, Desc = desc };
            AddMenuItem(item);
            return item;
        }

        internal override void InitRanges()
        {
            // Ranges are built from ConfData, which is null when Data is not a
            // ConfigurationRSLogger.
            ranges = new Types.Ranges.RSLogger.RSLoggerRangesModel(ConfData);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Released here, after base.Dispose, because only this class holds the reference in
            // dateTimeVM.
            dateTimeVM.Dispose();
        }
    }
}
