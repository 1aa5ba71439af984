/*
 * Holds the lines of one chart as an observable collection of series view models, with a display
 * window and an item height for the view. CreateNewLine adds a FIFO-bounded time series with a
 * fast line renderer, colours it by its position and grows the height with the line count. It
 * works like the all-in-one item's method but keeps no binary state labels.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary.Colors.Graph;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Melvitia.Display.ViewModels.MultiLogger.Graph
{
    class ChartItemViewModel : ViewModelBase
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
        #endregion Fields


        #region Constructor

        /// <summary>
        /// ViewModel for all in one graph
        /// </summary>
        public ChartItemViewModel()
        {
            scrollbarVisibility = Visibility.Collapsed;
            // The initial height of 90 is replaced by at least 140 once the first line is created.
            itemHeight = 90;
        }

        #endregion Constructor

        #region public

        public IChartSeriesViewModel CreateNewLine(bool aIsBinar, string aDescription, int aRange)
        {
            var renderableSeriesA = new FastLineRenderableSeries();

            // The capacity is the range plus 10%, truncated; e.g. 200 gives 220 points before the
            // oldest are dropped.
            var capacity = (int)(aRange * 1.1);

            var lineDataSeries = new XyDataSeries<DateTime, double> { FifoCapacity = capacity };

            IDataSeries series = lineDataSeries;
            var result = new ChartSeriesViewModel(series, renderableSeriesA);
            // Adding the line first makes Count-1 its own index, which picks its colour below.
            SeriesViewModels.Add(result);

            renderableSeriesA.IsDigitalLine = aIsBinar;
            renderableSeriesA.DataSeries = series;
            renderableSeriesA.DataSeries.SeriesName = aDescription;
            renderableSeriesA.XAxisId = "xAxis";
            // The renderer binds to the chart axes that carry these ids.
            renderableSeriesA.YAxisId = "yAxis";

            renderableSeriesA.SeriesColor = GraphLineColors.GetLineColor(SeriesViewModels.Count-1);

            // The height is 80 per line with a floor of 140; e.g. one line gives 140, two give 160
            // and three give 240.
            ItemHeight = 80 * SeriesViewModels.Count ;
            if (ItemHeight < 140)
            {
                ItemHeight = 140;
            }

            // The returned view model holds the new data series, which is where later samples for
            // this line are appended.
            return result;
        }

        #endregion
    }
    
}
