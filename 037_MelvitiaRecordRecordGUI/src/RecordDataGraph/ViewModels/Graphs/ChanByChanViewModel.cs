/*
 * Builds the channel-by-channel graph, which gives each series of the controller's container its
 * own pane. The constructor registers the theme and creates the view bound to this object. Load
 * then makes one GraphItemViewModel per series, styles it as analog or binary and adds it to the
 * inherited GraphItems. Finally it gives the last pane a visible scroll bar and exposes that
 * pane's series as RelatedGraphSeriesViewModels.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Melvitia.Turtle.ControlLibrary;
using Melvitia.Turtle.ControlLibrary.Colors.Graph;
using Melvitia.Record.RecordGUI.RecordDataGraph.Views.Graphs;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs
{
    public class ChanByChanViewModel: GraphBaseViewModel
    {
        #region Properties

        private RecordDataGraphChanByChan chanByChanView;
        private ObservableCollection<IChartSeriesViewModel> relatedGraphSeriesViewModels;
        private IRange sharedXRange;

        public RecordDataGraphChanByChan ChanByChanView
        {
            get { return chanByChanView; }
            set
            {
                if (chanByChanView == value)
                {
                    return;
                }

                chanByChanView = value;
                OnPropertyChanged("ChanByChanView");
            }
        }

        public ObservableCollection<IChartSeriesViewModel> RelatedGraphSeriesViewModels
        {
            get { return relatedGraphSeriesViewModels; }
            set
            {
                if (relatedGraphSeriesViewModels == value)
                {
                    return;
                }

                relatedGraphSeriesViewModels = value;
                OnPropertyChanged("RelatedGraphSeriesViewModels");
            }
        }

        public IRange SharedXRange
        {
            get { return sharedXRange; }
            set
            {
                if (sharedXRange == value)
                {
                    return;
                }

                sharedXRange = value;
                OnPropertyChanged("SharedXRange");
            }
        }

        #endregion

        #region Constructors

        public ChanByChanViewModel(RecordDataGraphController aParentViewModel): base(aParentViewModel)
        {
            ThemeManager.AddTheme("Melvitia", new MelvitiaTheme());

            chanByChanView = new RecordDataGraphChanByChan();
            chanByChanView.DataContext = this;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each call appends panes for all series; existing GraphItems are not cleared here.
        /// </summary>
        public void Load()
        {
            GraphItemViewModel graphItemViewModel = null;

            // One label provider is shared by every binary pane, so each binary channel adds its
            // state texts to the same object that all binary panes use.
            BinarLabelProvider labelProvider = new BinarLabelProvider();

            foreach (SharedSeriesDataItem sharedData in Controller.SeriesDataContainer)
            {
                // Every line is blue, takes its palette from the series' AlarmProvider and uses
                // the Y axis id "yax".
                var lineRenderableSerie = new FastLineRenderableSeries
                {
                    DataSeries = sharedData.Data,
                    PaletteProvider = sharedData.AlarmProvider,
                    IsDigitalLine = sharedData.IsBinar,
                    SeriesColor = Colors.Blue,
                    YAxisId = "yax"
                };

                var viewModel = new ChartSeriesViewModel(sharedData.Data, lineRenderableSerie);

                graphItemViewModel = new GraphItemViewModel(Controller);
                graphItemViewModel.GraphSeriesViewModels.Add(viewModel);
                graphItemViewModel.Title = sharedData.Data.SeriesName;
                // Binary panes turn automatic Y ticks off and use the shared label provider;
                // analog panes keep auto ticks and the default numeric labels.
                graphItemViewModel.ItemYAxisAutoTicks = (!sharedData.IsBinar);

                if (sharedData.IsBinar)
                {
                    labelProvider.AddBinarStates(sharedData.BinarStateTrueDescription, sharedData.BinarStateFalseDescription);
                    graphItemViewModel.ItemYAxisLabelProvider = labelProvider;
                    // Binary panes are 50 high and analog panes 90, so two analog channels and one
                    // binary channel give heights 90, 90 and 50.
                    graphItemViewModel.ItemHeight = 50;
                }
                else
                {
                    graphItemViewModel.ItemHeight = 90;
                }

                GraphItems.Add(graphItemViewModel);
            }
            
            // After the loop the variable holds the last pane created, and it is null only when
            // the container is empty, in which case nothing more is set. Only that last pane shows
            // its scroll bar, because each pane starts with it collapsed.
            if (graphItemViewModel != null)
            {
                graphItemViewModel.ScrollbarVisibility = Visibility.Visible;
                this.RelatedGraphSeriesViewModels = graphItemViewModel.GraphSeriesViewModels;
            }
        }

        #endregion

    }
}
