/*
 * Backs one shared chart that draws several channel lines together. CreateNewLine builds a
 * FIFO-bounded time series and a fast line renderer for each channel, colours it by its position,
 * grows the item height with the line count and, for binary lines, registers their state labels.
 * AddActualData then appends samples to a given line, mapping binary values onto stacked two-level
 * bands and missing or invalid readings onto NaN gaps. It also slides the shared display window
 * forward whenever a sample is newer than any this item has seen.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Melvitia.Display.Models;
using Melvitia.Display.MultiLoggers;
using Melvitia.Display.Resources;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary;
using Melvitia.Turtle.ControlLibrary.Colors.Graph;
using ConvertUtils = EvdaVan.ConvertUtils;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Melvitia.Display.ViewModels.MultiLogger.Graph
{
    public class AllInOneItemViewModel : ViewModelBase
    {
        #region Fields
        #region SeriesViewModels field
        private ObservableCollection<IChartSeriesViewModel> seriesViewModels = new ObservableCollection<IChartSeriesViewModel>();

        public ObservableCollection<IChartSeriesViewModel> SeriesViewModels
        {
            get { return seriesViewModels; }
            set
            {
                if (seriesViewModels == value)
                {
                    return;
                }
                seriesViewModels = value;
                OnPropertyChanged("SeriesViewModels");
            }
        }
        #endregion

        #region ScrollbarVisibility field
        private Visibility scrollbarVisibility;

        /// <summary>
        /// Scrollbar Visibility
        /// </summary>
        public Visibility ScrollbarVisibility
        {
            get
            {
                return scrollbarVisibility;
            }
            set
            {
                if (scrollbarVisibility == value)
                {
                    return;
                }
                scrollbarVisibility = value;
                OnPropertyChanged("ScrollbarVisibility");
            }
        }
        #endregion

        #region ItemHeight field
        private double itemHeight;

        public double ItemHeight
        {
            get
            {
                return itemHeight;
            }
            set
            {
                if (itemHeight == value)
                {
                    return;
                }
                itemHeight = value;
                OnPropertyChanged("ItemHeight");
            }
        }
        #endregion

        #region DisplayRange field
        private IRange displayRange;

        public IRange DisplayRange
        {
            get
            {
                return displayRange;
            }
            set
            {
                if (displayRange == value)
                {
                    return;
                }
                displayRange = value;
                OnPropertyChanged("DisplayRange");
            }
        }
        #endregion

        #region BinLabelProvider field
        private BinarLabelProvider binLabelProvider;

        public BinarLabelProvider BinLabelProvider
        {
            get
            {
                return binLabelProvider;
            }
            set
            {
                if (binLabelProvider == value)
                {
                    return;
                }
                binLabelProvider = value;
                OnPropertyChanged("BinLabelProvider");
            }
        }
        #endregion

        #region RangeMax field
        private DateTime rangeMax;

        public DateTime RangeMax
        {
            get
            {
                return rangeMax;
            }
            set
            {
                if (rangeMax == value)
                {
                    return;
                }
                rangeMax = value;
                OnPropertyChanged("RangeMax");
            }
        }
        #endregion

        #region Y2AxisVisibility field
        private Visibility y2AxisVisibility;

        public Visibility Y2AxisVisibility
        {
            get
            {
                return y2AxisVisibility;
            }
            set
            {
                if (y2AxisVisibility == value)
                {
                    return;
                }
                y2AxisVisibility = value;
                OnPropertyChanged("Y2AxisVisibility");
            }
        }
        #endregion

        #region GraphPadding field
        private Thickness graphPadding;

        public Thickness GraphPadding
        {
            get
            {
                return graphPadding;
            }
            set
            {
                if (graphPadding == value)
                {
                    return;
                }
                graphPadding = value;
                OnPropertyChanged("GraphPadding");
            }
        }
        #endregion

        #region DisplayModel field
        private DisplayModel displayModel;

        public DisplayModel DisplayModel
        {
            get
            {
                return displayModel;
            }
            set
            {
                if (displayModel == value)
                {
                    return;
                }
                displayModel = value;
                OnPropertyChanged("DisplayModel");
            }
        }
        #endregion
        #endregion Fields

        #region Methods

        #region Constructor

        /// <summary>
        /// ViewModel for all in one graph
        /// </summary>
        public AllInOneItemViewModel(DisplayModel aDisplayModel)
        {
            displayModel = aDisplayModel;

            scrollbarVisibility = Visibility.Collapsed;
            y2AxisVisibility = Visibility.Collapsed;
            graphPadding = new Thickness(20, 15, 15, 15); // Left, Top, Right, Bottom

            // The height stays 0 until the first line is created, when CreateNewLine sets it to at
            // least 140.
            itemHeight = 0;
            binLabelProvider = null;
            // rangeMax starts at a fixed early date so that the first real sample time is later
            // and sets the first DisplayRange.
            rangeMax = new DateTime(2000, 1, 1);
        }

        #endregion Constructor


        /// <summary>
        /// Returns the new line's view model; callers keep it and pass it back to AddActualData for
        /// every sample of that channel.
        /// </summary>
        public IChartSeriesViewModel CreateNewLine(bool aIsBinar, string aDescription, int aRange, string aBinStateTrue, string aBinStateFalse)
        {
            var renderableSeriesA = new FastLineRenderableSeries();

            // The point capacity is the range plus 10%, truncated; e.g. 300 gives 330, after which
            // the oldest points are discarded.
            var capacity = (int)(aRange * 1.1);

            var lineDataSeries = new XyDataSeries<DateTime, double> { FifoCapacity = capacity };

            IDataSeries series = lineDataSeries;
            var result = new ChartSeriesViewModel(series, renderableSeriesA);
            // The line is added before its colour is picked, so Count-1 below is the new line's
            // own index and each line gets the colour for its position.
            SeriesViewModels.Add(result);

            // A digital line is drawn as steps, which suits binary channels.
            renderableSeriesA.IsDigitalLine = aIsBinar;
            renderableSeriesA.DataSeries = series;
            renderableSeriesA.DataSeries.SeriesName = aDescription;
            // These ids tie the renderer to the chart axes declared with the same ids.
            renderableSeriesA.XAxisId = "xAxis";
            renderableSeriesA.YAxisId = "yAxis";

            renderableSeriesA.SeriesColor = GraphLineColors.GetLineColor(SeriesViewModels.Count-1);

            // The height is 80 per line with a floor of 140: one line gives 80, raised to 140; two
            // give 160; three give 240.
            ItemHeight = 80 * SeriesViewModels.Count ;
            if (ItemHeight < 140)
            {
                ItemHeight = 140;
            }
            if (aIsBinar)
            {

                // The label provider is created on first need unless one was already assigned;
                // each binary line appends its own pair of state names to it.
                if (BinLabelProvider == null)
                {
                    BinLabelProvider = new BinarLabelProvider();
                }

                BinLabelProvider.AddBinarStates(aBinStateTrue, aBinStateFalse);
            }

            return result;
        }
        /// <summary>
        /// Expects a series view model created by CreateNewLine, since its renderer and data series
        /// are cast to FastLineRenderableSeries and IXyDataSeries&lt;DateTime, double&gt;.
        /// </summary>
        public void AddActualData(IChartSeriesViewModel aSeriesViewModel, DateTime aValueTime, ChannelValue aValue, bool aIsInterrupt, int aRange)
        {
            // Only samples strictly newer than the line's last X value are appended, so a repeated
            // or older time is dropped; the window update below still runs.
            if (aSeriesViewModel.DataSeries.XMax.CompareTo(aValueTime) == -1)
            {
                if ((aSeriesViewModel.RenderSeries as FastLineRenderableSeries).IsDigitalLine)
                {
                    // Binary lines ignore the Reset and Stale states; only an interrupt or a
                    // missing value gives a NaN gap.
                    if (aIsInterrupt || aValue == null)
                    {
                        (aSeriesViewModel.DataSeries as IXyDataSeries<DateTime, double>).Append(aValueTime, Double.NaN);
                    }
                    else
                    {
                        int ind = SeriesViewModels.IndexOf(aSeriesViewModel);
                        // Each binary line gets its own band of two levels from its index: values
                        // below 0.5 map to 2*index and others to 2*index+1. E.g. the third line
                        // (index 2) plots 4 for false and 5 for true, so the lines stack without
                        // overlapping.
                        int val = aValue.Actual.Value < 0.5 ? (ind * 2) : ind * 2 + 1;

                        (aSeriesViewModel.DataSeries as IXyDataSeries<DateTime, double>).Append(aValueTime, val);
                    }
                }
                else
                {
                    // Analog lines show a gap for an interrupt, a missing value, or a Reset or
                    // Stale reading; otherwise the raw value is plotted.
                    if (aIsInterrupt || aValue == null || aValue.Actual.State == ConvertUtils.FloatStateEnum.Reset || aValue.Actual.State == ConvertUtils.FloatStateEnum.Stale)
                    {
                        (aSeriesViewModel.DataSeries as IXyDataSeries<DateTime, double>).Append(aValueTime, Double.NaN);
                    }
                    else
                    {
                        (aSeriesViewModel.DataSeries as IXyDataSeries<DateTime, double>).Append(aValueTime, aValue.Actual.Value);
                    }
                }
            }
            // The right margin is a tenth of the range truncated to whole seconds; e.g. 15 gives 1
            // s and 300 gives 30 s.
            int xMax = (int)(aRange * 0.1);
            
            // The window is shared by every line in this item and only moves forward: it is
            // rebuilt when this sample is later than any previous one, e.g. range 300 at time t
            // gives t-300 s to t+30 s. rangeMax is written to the field, so RangeMax raises no
            // notification here.
            if (aValueTime.CompareTo(rangeMax) == 1)
            {
                DisplayRange = new DateRange(aValueTime.AddSeconds(-aRange), aValueTime.AddSeconds(xMax));
                rangeMax = aValueTime;
            }
        }

        #endregion
    }
}
