/*
 * Holds the state of one graph pane: its title and the series it draws. It also holds whether the
 * pane and its scroll bar are shown, the pane's height, and how its Y axis labels and ticks are
 * produced. Each property raises PropertyChanged only when its value changes. The constructor sets
 * the defaults a pane keeps until a caller changes them.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs
{
    public class GraphItemViewModel: ViewModelBase, IChildPane
    {
        #region Properties

        public ICommand ClosePaneCommand { get; set; }

        private string title;

        public string Title
        {
            get { return title; }
            set
            {
                if (title == value)
                {
                    return;
                }

                title = value;
                OnPropertyChanged("Title");
            }
        }

        public void ZoomExtents()
        {
        }

        private RecordDataGraphController controller;

        public RecordDataGraphController Controller
        {
            get { return controller; }
            set
            {
                if (controller == value)
                {
                    return;
                }

                controller = value;
                OnPropertyChanged("Controller");
            }
        }

        /// <summary>
        /// Created together with the object, so a new pane starts with an empty, non-null
        /// collection that callers can add to directly; replacing the collection through the setter
        /// notifies bindings.
        /// </summary>
        private ObservableCollection<IChartSeriesViewModel> graphSeriesViewModels = new ObservableCollection<IChartSeriesViewModel>();

        public ObservableCollection<IChartSeriesViewModel> GraphSeriesViewModels
        {
            get { return graphSeriesViewModels; }
            set
            {
                if (graphSeriesViewModels == value)
                {
                    return;
                }

                graphSeriesViewModels = value;
                OnPropertyChanged("GraphSeriesViewModels");
            }
        }

        private bool isVisible;

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible == value)
                {
                    return;
                }

                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Collapsed by default; a pane shows its scroll bar only after a caller sets this to
        /// Visible.
        /// </summary>
        private Visibility scrollbarVisibility;

        public Visibility ScrollbarVisibility
        {
            get { return scrollbarVisibility; }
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

        private double itemHeight;

        public double ItemHeight
        {
            get { return itemHeight; }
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

        /// <summary>
        /// A flag with no effect inside this class; it starts false and changes only through its
        /// setter.
        /// </summary>
        private bool itemHeightEdited;

        public bool ItemHeightEdited
        {
            get { return itemHeightEdited; }
            set
            {
                if (itemHeightEdited == value)
                {
                    return;
                }

                itemHeightEdited = value;
                OnPropertyChanged("ItemHeightEdited");
            }
        }

        private bool itemYAxisAutoTicks;

        public bool ItemYAxisAutoTicks
        {
            get { return itemYAxisAutoTicks; }
            set
            {
                if (itemYAxisAutoTicks == value)
                {
                    return;
                }

                itemYAxisAutoTicks = value;
                OnPropertyChanged("ItemYAxisAutoTicks");
            }
        }

        /// <summary>
        /// Typed as NumericLabelProvider, so anything assigned must be that type or derive from it;
        /// ChanByChanViewModel assigns a BinarLabelProvider, which therefore derives from it.
        /// </summary>
        private NumericLabelProvider itemYAxisLabelProvider;

        public NumericLabelProvider ItemYAxisLabelProvider
        {
            get { return itemYAxisLabelProvider; }
            set
            {
                if (itemYAxisLabelProvider == value)
                {
                    return;
                }

                itemYAxisLabelProvider = value;
                OnPropertyChanged("ItemYAxisLabelProvider");
            }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Defaults are visible, scroll bar collapsed, 90 high, automatic Y ticks and a new numeric
        /// label provider for each pane. Fields are set directly, so no notifications fire during
        /// construction. ChanByChanViewModel overrides height, ticks and labels after construction.
        /// </summary>
        public GraphItemViewModel(RecordDataGraphController aController)
        {
            controller = aController;
            
            isVisible = true;
            scrollbarVisibility = Visibility.Collapsed;
            itemHeight = 90;
            itemHeightEdited = false;
            itemYAxisAutoTicks = true;
            itemYAxisLabelProvider = new NumericLabelProvider();
        }

        #endregion

    }
}
