/*
 * Builds the commeter configuration menu. The constructor creates each page's view and view model,
 * passes this root object to every page view model, and adds the pages in a fixed order with
 * General selected first. The Advanced page is added only for three commeter kinds, so a lookup by
 * page ID can find nothing. The Channels view model and the Summary panel are kept in fields so
 * other code can reach them through properties. The typed confData accessor and the ranges
 * override both read the configuration held by the base class.
 */
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter;
using Melvitia.Configuration.ConfigurationGUI.Views.Commeter;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Commeter;
using Melvitia.Types;
using Melvitia.VisionDataModel;
using System.Linq;
using System.Windows.Threading;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public class CommeterMenuMainVM : ConfMenuMainVM
    {
        private SummaryContentPnl summaryPnl;
        private ChannelsViewModel channlesVM;

        public SummaryContentPnl SummaryPnl
        {
            get { return summaryPnl; }
        }

        public ChannelsViewModel ChannelsVM
        {
            get { return channlesVM; }
        }

        /// <summary>
        /// Casts the base configuration with as, so this yields null rather than throwing when Data
        /// holds another configuration type.
        /// </summary>
        public ConfigurationCommeter confData
        {
            get
            {
                return Data as ConfigurationCommeter;
            }
        }

        /// <summary>
        /// Find the related view model.
        /// </summary>
        /// <param name="modelID"><see cref="ConfigPageCommeterIDs"/>.</param>
        /// <returns>The related view model or null if not found.</returns>
        public CommeterMenuItemVM GetRelatedViewModel(ConfigPageCommeterIDs modelID)
        {
            // Takes the first menu item that is a ConfMenuItemVM whose PageID equals the enum's
            // integer value; items of other types are filtered out by the is check before the
            // cast.
            var relatedModel = menuItems.FirstOrDefault(o => o is ConfMenuItemVM && (o as ConfMenuItemVM).PageID == (int)modelID);
            if (relatedModel == null)
                return null;
            else if (relatedModel is CommeterMenuItemVM)
                return relatedModel as CommeterMenuItemVM;

            // Reached when the first match is a ConfMenuItemVM but not a CommeterMenuItemVM.
            // Asking for advanced on a kind without that page returns null at the earlier check,
            // because no item carries that ID.
            return null;
        }

        public CommeterMenuMainVM(ConfigurationViewEnum viewState, ConfigurationCommeter configurationData, Dispatcher mainDispatcher, byte changeTimeout, VisionDataModel.VisionDataModel visionDM)
            : base(viewState, configurationData, mainDispatcher, changeTimeout, visionDM)
        {
            // General
            var generalView = new GeneralContentPnl();
            generalView.DataContext = new GeneralViewModel(this);
            // Only General starts with IsSelected true; every later page is created unselected.
            var generalModel = new CommeterMenuItemVM(generalView, ConfigPageCommeterIDs.general)
            {
                Title = Resources.StrLocal.GeneralTitle,
                Desc = Resources.StrLocal.GeneralDesc4,
                IsSelected = true
            };

            AddMenuItem(generalModel);

            // Record
            var recordView = new RecordContentPnl();
            recordView.DataContext = new RecordViewModel(this);
            var recordModel = new CommeterMenuItemVM(recordView, ConfigPageCommeterIDs.record)
            {
                Title = Resources.StrLocal.RecordTitle,
                Desc = Resources.StrLocal.RecordDesc,
                IsSelected = false
            };

            AddMenuItem(recordModel);


            // confData must be non-null here. Its numeric Kind is cast to Commeters and decides
            // whether the Advanced page is added.
            Commeters commType = (Commeters)confData.Kind;
            // Advanced (Available just for FPIQLx and iX & 220)
            if (commType.Equals(Commeters.FPiQLx) || commType.Equals(Commeters.iX) || commType.Equals(Commeters.ix220))
            {
                var advancedView = new AdvancedContentPnl();
                advancedView.DataContext = new AdvancedViewModel(this);
                var advancedModel = new CommeterMenuItemVM(advancedView, ConfigPageCommeterIDs.advanced)
                {
                    Title = Resources.StrLocal.AdvancedTitle,
                    Desc = Resources.StrLocal.AdvancedCommeterDesc,
                    IsSelected = false
                };

                AddMenuItem(advancedModel);
            }

            // Channels
            channlesVM = new ChannelsViewModel(this);
            // The channels view model is stored in a field before its view is built, so ChannelsVM
            // exposes the same instance that backs this page.
            var channelsView = new ChannelsContentPnl();
            channelsView.DataContext = channlesVM;
            var channelsModel = new CommeterMenuItemVM(channelsView, ConfigPageCommeterIDs.channels)
            {
                Title = Resources.StrLocal.ChannelsTitle,
                Desc = Resources.StrLocal.ChannelsDesc,
                IsSelected = false
            };

            AddMenuItem(channelsModel);


            // DateTime
            var dateTimeView = new DateTimeContentPnl();
            dateTimeView.DataContext = new DateTimeViewModel(this);
            var dateTimeModel = new CommeterMenuItemVM(dateTimeView, ConfigPageCommeterIDs.datetime)
            {
                Title = Resources.StrLocal.DateTimeTitle,
                Desc = Resources.StrLocal.DateTimeDesc,
                IsSelected = false
            };

            AddMenuItem(dateTimeModel);

            // Security
            var securityView = new SecurityContentPnl();
            securityView.DataContext = new SecurityViewModel(this);
            var securityModel = new CommeterMenuItemVM(securityView, ConfigPageCommeterIDs.security)
            {
                Title = Resources.StrLocal.SecurityTitle,
                Desc = Resources.StrLocal.SecurityDescRSLogger,
                IsSelected = false
            };

            AddMenuItem(securityModel);

            // Summary
            summaryPnl = new SummaryContentPnl();
            // summaryPnl holds this exact view instance, which SummaryPnl exposes to callers.
            SummaryViewModel summaryVM = new SummaryViewModel(this);
            summaryPnl.DataContext = summaryVM;
            var summaryModel = new CommeterMenuItemVM(summaryPnl, ConfigPageCommeterIDs.summary)
            {
                Title = Resources.StrLocal.SummaryTitle,
                Desc = Resources.StrLocal.SummaryDesc,
                IsSelected = false
            };

            AddMenuItem(summaryModel);
        }

        internal override void InitRanges()
        {
            // Replaces the ranges with a commeter-specific model built from the current confData,
            // so the configuration must already be a ConfigurationCommeter when this runs.
            ranges = new Types.Ranges.Commeter.CommeterRangesModel(confData);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
