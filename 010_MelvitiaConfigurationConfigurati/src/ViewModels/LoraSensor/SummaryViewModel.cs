/*
 * Backs the summary page. It formats the intervals and the pressure correction as text and adds a
 * button for each channel into the summary panel's list box. It also forwards change events from
 * the configuration data to the summary's derived properties. The constructor caches the ranges
 * model first, then inserts the channel buttons, and then subscribes to DataLora.PropertyChanged,
 * so later edits refresh the bound texts.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Common;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor.ChannelViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor;
using Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor.ChannelViews;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Reports.ReportConfig;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor
{
    public class SummaryViewModel : LoraSensorConfCommonVM
    {
        /// <summary>
        /// Cached in the constructor. Both interval getters dereference it.
        /// </summary>
        private LoraSensorRangesModel rangeModel;
        public string MeasurementInterval
        {
            get
            {
                string measIntervalInfo = "";

                // Looks up the measurement interval in the ranges list. A value missing from the
                // list gives the localized invalid-interval text.
                if (!rangeModel.MeasurementIntervalList.TryGetValue((RootMainViewModel.Data as ConfigurationLoraSensor).MeasInterval, out measIntervalInfo))
                {
                    return Resources.StrLocal.InvalidInterval;
                }
                return measIntervalInfo;
            }
        }

        public string DataSendingInterval
        {
            get
            {
                string dataSendingIntervalInfo = "";

                // Uses the same lookup for the message sending interval, but from
                // MsgSendingIntervalList.
                if (!rangeModel.MsgSendingIntervalList.TryGetValue((RootMainViewModel.Data as ConfigurationLoraSensor).MsgSendingInterval, out dataSendingIntervalInfo))
                {
                    return Resources.StrLocal.InvalidInterval;
                }
                return dataSendingIntervalInfo;
            }
        }

        public string PressCorrSumValue
        {
            // Converts tenths to hPa with one decimal: 25 gives "2.5 hPa" and -13 gives "-1.3
            // hPa". The decimal separator follows the current culture.
            get { return (DataLora.PressureCorrection / 10.0).ToString("F1") + " hPa"; }
        }

        public string SumPressCorrTypeInfo
        {
            get
            {
                // A nonzero correction is reported as sea-level pressure, and zero as absolute
                // pressure.
                return DataLora.PressureCorrection != 0
                    ? Resources.StrLocal.PressCorrTypeSeaLevelPress
                    : Resources.StrLocal.PressCorrTypeAbsolutePress;
            }
        }

        public string SumPressCorrAltitudeInfo
        {
            get
            {
                // The correction in hPa, for example 12.0 from a stored 120, is turned into an
                // altitude by ConfUtils. The altitude is shown with one decimal and " m".
                double altitude = ConfUtils.RecalculateSeaLevelFromPressureCorrection(DataLora.PressureCorrection / 10.0);
                return $"{altitude:F1} m";
            }
        }

        public Visibility PressSectionVisibility
        {
            get
            {
                // Visible when any channel measures ambient or absolute pressure. This is the same
                // rule as on the preferences page.
                if (DataLora.Channels.Exists(o => o.Type.Equals(LoraSensorChannelTypeEnum.AmbientPress)) ||
                    DataLora.Channels.Exists(o => o.Type.Equals(LoraSensorChannelTypeEnum.AbsolPress)))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public bool SumPressCorrAltitudeInfoAvailable
        {
            get
            {
                // Uses the same nonzero test as SumPressCorrTypeInfo, so the altitude is flagged
                // available only in the sea-level case.
                return DataLora.PressureCorrection != 0;
            }
        }

        public Visibility RemoteSettingsVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        private void IncludeChannelsPartToSummaryVisualTree()
        {
            ChannelsViewModel channelsVM = RootLoraSensorMainVM.ChannelsVM;

            // FindName searches the summary panel's name scope. If the panel's markup lacks an
            // element named lbSummaryItems, construction fails with EntryPointNotFoundException.
            object foundListBox = RootLoraSensorMainVM.SummaryPnl.FindName("lbSummaryItems");

            if (foundListBox == null)
            {
                throw new EntryPointNotFoundException(Resources.StrLocal.ExcMessage8);
            }

            ListBox lbSummaryItems = (ListBox)foundListBox;

            // Each channel becomes a SumCommonPnl bound to its channel view model. The panel is
            // placed inside a button that navigates to the channels page, in channel order.
            foreach (ChannelViewModel chVM in channelsVM.Channels)
            {
                UserControl actualUC = null;
                actualUC = new SumCommonPnl() { DataContext = chVM };

                if (actualUC != null)
                {
                    var btnChannel = new Button();
                    btnChannel.Command = MoveToSetting;
                    btnChannel.CommandParameter = ConfigPageLoraSensorIDs.channels;
                    btnChannel.Content = actualUC;
                    lbSummaryItems.Items.Add(btnChannel);
                }
            }
        }

        public RelayCommand MoveToSetting
        {
            get
            {
                // Each read of MoveToSetting creates a new command instance.
                return new RelayCommand((o) =>
                {
                    // The parameter must be a ConfigPageLoraSensorIDs, or this cast throws. Its
                    // int value picks the menu item to show.
                    ConfigPageLoraSensorIDs pageID = (ConfigPageLoraSensorIDs)o;
                    this.RootMainViewModel.FindAndShowMenuItem((int)pageID);
                });
            }
        }

        private void DataEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Maps data property names to the summary properties derived from them, so that
            // bindings re-read them. The strings must match the property names exactly. Other
            // names are ignored.
            switch (e.PropertyName)
            {
                case "MeasInterval":
                    {
                        OnPropertyChanged("MeasurementInterval");
                        break;
                    }
                case "MsgSendingInterval":
                    {
                        OnPropertyChanged("DataSendingInterval");
                        break;
                    }
                case "PressureCorrection":
                    {
                        // A single change to PressureCorrection refreshes all four pressure
                        // properties, because each of them is computed from it.
                        OnPropertyChanged("PressCorrSumValue");
                        OnPropertyChanged("SumPressCorrTypeInfo");
                        OnPropertyChanged("SumPressCorrAltitudeInfo");
                        OnPropertyChanged("SumPressCorrAltitudeInfoAvailable");
                        break;
                    }
            }
        }

        protected override void ImportDataForPrintSummary(ReportConfig report)
        {
            base.ImportDataForPrintSummary(report);
        }

        public SummaryViewModel(LoraSensorMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            // Must run before any binding reads the interval getters.
            rangeModel = RootMainViewModel.Ranges as LoraSensorRangesModel;
            IncludeChannelsPartToSummaryVisualTree();
            DataLora.PropertyChanged += DataEventHandler;
        }
    }
}
