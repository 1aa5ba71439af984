/*
 * Provides the view models behind the combined chart and its settings tree. AllInOneItemViewModel
 * joins one chart view to its axes, its legend state and a single GraphItemViewModel that collects
 * the series. Series are added with AddNewLine, and CloseModelInitialization then publishes the
 * item into GraphItems. The settings classes form a parent/child tree of ItemViewModel nodes, all
 * linked to one AllInOneViewModel. GeneralViewModel sends legend position changes to the analog
 * chart. The axis view models read and write the axis objects themselves, and
 * RangeEnumBoolConverter turns the axis AutoRange mode into radio-button booleans.
 */
using System;
using System.Collections.Generic;
using Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Abt.Controls.SciChart.Model.DataSeries;
using System.Windows.Media.Animation;
using Abt.Controls.SciChart.Visuals.Axes;
using Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs;
using Melvitia.Turtle.ControlLibrary;
using System.Windows.Controls;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.ChartModifiers;
using Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Settings;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Record.RecordGUI.RecordDataGraph.Views.Graphs;

namespace Melvitia.Record.RecordGUI.RecordDataGraph
{
    /// <summary>
    /// Base for chart view models; it keeps the controller and the collection of graph items that
    /// the chart binds to.
    /// </summary>
    public class GraphBaseViewModel : ViewModelBase
    {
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
                OnPropertyChanged("ParentViewModel");
            }
        }

        private ObservableCollection<ViewModels.Graphs.GraphItemViewModel> graphItems;
        public ObservableCollection<ViewModels.Graphs.GraphItemViewModel> GraphItems
        {
            get { return graphItems; }
            set
            {
                if (graphItems == value)
                {
                    return;
                }

                graphItems = value;
                OnPropertyChanged("GraphItems");
            }
        }

        public GraphBaseViewModel(RecordDataGraphController aParent)
        {
            Controller = aParent;
            // The collection is written to the field, so no change notification is raised for this
            // first value.
            graphItems = new ObservableCollection<ViewModels.Graphs.GraphItemViewModel>();
        }

    }
}

namespace Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs
{
    /// <summary>
    /// One chart in the combined view. Its layout depends on the view passed in: none, an analog
    /// chart or an on/off chart.
    /// </summary>
    public class AllInOneItemViewModel : GraphBaseViewModel
    {
        private System.Windows.Controls.UserControl view;
        public System.Windows.Controls.UserControl View
        {
            get { return view; }
            set
            {
                if (view == value)
                {
                    return;
                }

                view = value;
                OnPropertyChanged("View");
            }
        }

        private GraphItemViewModel itemVM;
        public GraphItemViewModel ItemVM
        {
            get { return itemVM; }
            set
            {
                if (itemVM == value)
                {
                    return;
                }

                itemVM = value;
                OnPropertyChanged("ItemVM");
            }
        }

        private double binarGraphHeight;
        public double BinarGraphHeight
        {
            get { return binarGraphHeight; }
            set
            {
                if (binarGraphHeight == value)
                {
                    return;
                }

                binarGraphHeight = value;
                OnPropertyChanged("BinarGraphHeight");
            }
        }

        private bool isRolloverVisible;
        public bool IsRolloverVisible
        {
            get { return isRolloverVisible; }
            set
            {
                if (isRolloverVisible == value)
                {
                    return;
                }

                isRolloverVisible = value;
                OnPropertyChanged("IsRolloverVisible");
            }
        }

        private bool isLegendVisible;
        public bool IsLegendVisible
        {
            get { return isLegendVisible; }
            set
            {
                if (isLegendVisible == value)
                {
                    return;
                }

                isLegendVisible = value;
                OnPropertyChanged("IsLegendVisible");
            }
        }

        private LegendPlacement legendPlacementProperty;
        public LegendPlacement LegendPlacementProperty
        {
            get { return legendPlacementProperty; }
            set
            {
                if (legendPlacementProperty == value)
                {
                    return;
                }

                legendPlacementProperty = value;
                OnPropertyChanged("LegendPlacementProperty");
            }
        }

        private System.Windows.Controls.Orientation legendOrientation;
        public System.Windows.Controls.Orientation LegendOrientation
        {
            get { return legendOrientation; }
            set
            {
                if (legendOrientation == value)
                {
                    return;
                }

                legendOrientation = value;
                OnPropertyChanged("LegendOrientation");
            }
        }

        private System.Windows.HorizontalAlignment legendHorizontalAlignment;
        public System.Windows.HorizontalAlignment LegendHorizontalAlignment
        {
            get { return legendHorizontalAlignment; }
            set
            {
                if (legendHorizontalAlignment == value)
                {
                    return;
                }

                legendHorizontalAlignment = value;
                OnPropertyChanged("LegendHorizontalAlignment");
            }
        }

        /// <summary>
        /// This is the live axis object, not a copy of its values. The axis settings view models
        /// change its AutoRange and VisibleRange directly.
        /// </summary>
        private AxisBase yAxisRef;
        public AxisBase YAxisRef
        {
            get { return yAxisRef; }
            set
            {
                if (yAxisRef == value)
                {
                    return;
                }

                yAxisRef = value;
                OnPropertyChanged("YAxisRef");
            }
        }

        private AxisBase y2AxisRef;
        public AxisBase Y2AxisRef
        {
            get { return y2AxisRef; }
            set
            {
                if (y2AxisRef == value)
                {
                    return;
                }

                y2AxisRef = value;
                OnPropertyChanged("Y2AxisRef");
            }
        }

        private bool legendDataVisible;
        public bool LegendDataVisible
        {
            get { return legendDataVisible; }
            set
            {
                if (legendDataVisible == value)
                {
                    return;
                }

                legendDataVisible = value;
                OnPropertyChanged("LegendDataVisible");
            }
        }

        private AllInOneViewPortManager viewPortMngr;
        public AllInOneViewPortManager ViewPortMngr
        {
            get { return viewPortMngr; }
            set
            {
                if (viewPortMngr == value)
                {
                    return;
                }

                viewPortMngr = value;
                OnPropertyChanged("ViewPortMngr");
            }
        }

        /// <summary>
        /// Created only when the view is the on/off chart; for any other view it stays null.
        /// </summary>
        private BinarLabelProvider binLabelProvider;
        public BinarLabelProvider BinLabelProvider
        {
            get { return binLabelProvider; }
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

        private string legendButtonText;
        public string LegendButtonText
        {
            get { return legendButtonText; }
            set
            {
                if (legendButtonText == value)
                {
                    return;
                }

                legendButtonText = value;
                OnPropertyChanged("LegendButtonText");
            }
        }

        public RelayCommand LegendDataVisibilityCommand { get; private set; }

        public AllInOneItemViewModel(RecordDataGraphController aRoot, System.Windows.Controls.UserControl aView)
            : base(aRoot)
        {
            // The button text starts out matching legendDataVisible, which the end of the
            // constructor sets to true.
            legendButtonText = "Hide legend data";
            LegendDataVisibilityCommand = new RelayCommand(
               o =>
               {
                   ChangeLegendDataVisibility();
               });

            // With no view, standalone axes are created so the settings view models still have
            // axis objects to work on. The second axis starts hidden.
            if (aView == null)
            {
                yAxisRef = new NumericAxis();
                y2AxisRef = new NumericAxis();
                yAxisRef.AutoRange = AutoRange.Always;
                y2AxisRef.AutoRange = AutoRange.Always;
                y2AxisRef.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // For an analog view, the axes declared in its XAML are used, so changes made in
                // settings show on the drawn chart. For any other non-null view, YAxisRef and
                // Y2AxisRef are left null.
                if (aView is RecordDataGraphAllInOneAnalog)
                {
                    yAxisRef = (aView as RecordDataGraphAllInOneAnalog).mainYAxis;
                    y2AxisRef = (aView as RecordDataGraphAllInOneAnalog).secondYAxis;
                    yAxisRef.AutoRange = AutoRange.Always;
                    y2AxisRef.AutoRange = AutoRange.Always;
                    y2AxisRef.Visibility = System.Windows.Visibility.Collapsed;
                }

                View = aView;
                // The view binds to this instance from here on.
                View.DataContext = this;
            }

            if (aView is RecordDataGraphAllInOneBinar)
            {
                binLabelProvider = new BinarLabelProvider();
            }


            // These are written to fields, so no change notification is raised for them.
            itemVM = new GraphItemViewModel(aRoot);
            binarGraphHeight = 0.0;
            isRolloverVisible = false;
            
            IsLegendVisible = true;

            LegendPlacementProperty = LegendPlacement.Inside;
            LegendOrientation = Orientation.Vertical;
            LegendHorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            
            legendDataVisible = true;
        }

        /// <summary>
        /// Flips LegendDataVisible and then sets the button text to offer the opposite action.
        /// Starting from visible, one call hides the data and shows "Show legend data".
        /// </summary>
        private void ChangeLegendDataVisibility()
        {
            LegendDataVisible = (!LegendDataVisible) ? true : false;

            if (LegendDataVisible)
            {
                LegendButtonText = "Hide legend data";
            }
            else
            {
                LegendButtonText = "Show legend data";
            }
        }

        /// <summary>
        /// On an on/off chart, the two state descriptions are registered with the label provider
        /// before the series is added. On any other view they are ignored.
        /// </summary>
        public void AddNewLine(IChartSeriesViewModel lineVM, string binTrueStateDescription, string binFalseStateDescription)
        {
            if (View is RecordDataGraphAllInOneBinar)
            {
                binLabelProvider.AddBinarStates(binTrueStateDescription, binFalseStateDescription);
            }

            ItemVM.GraphSeriesViewModels.Add(lineVM);
        }

        /// <summary>
        /// Used for analog series: empty descriptions are passed, and they matter only on an on/off
        /// chart.
        /// </summary>
        public void AddNewLine(IChartSeriesViewModel lineVM)
        {
            AddNewLine(lineVM, "", "");
        }

        /// <summary>
        /// Call this once, after the series are added. Each call adds the same item to GraphItems
        /// again.
        /// </summary>
        public void CloseModelInitialization()
        {
            GraphItems.Add(itemVM);
        }

    }

}

namespace Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Settings
{
    /// <summary>
    /// Node of the chart settings tree. Each node has an optional editor view, a title and
    /// description, and a link to the shared AllInOneViewModel. The constructor throws if that link
    /// is null.
    /// </summary>
    public class ItemViewModel : ViewModelBase
    {
        private System.Windows.Visibility visible;
        public System.Windows.Visibility Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                {
                    return;
                }

                visible = value;
                OnPropertyChanged("Visible");
            }
        }

        private bool isExpanded;
        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Setting true also expands every ancestor in turn, because the parent's setter repeats
        /// this step. Collapsing changes only this node. The notification is raised even when the
        /// value is unchanged.
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (value == true && parent != null)
                {
                    parent.IsExpanded = value;
                }

                isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        private ItemViewModel parent;
        public ItemViewModel Parent
        {
            get { return parent; }
            set
            {
                if (parent != value)
                {
                    parent = value;
                    OnPropertyChanged("Parent");
                }
            }
        }

        private AllInOneViewModel dataSourceViewModel;
        public AllInOneViewModel DataSourceViewModel
        {
            get { return dataSourceViewModel; }
            set
            {
                if (dataSourceViewModel == value)
                {
                    return;
                }

                dataSourceViewModel = value;
                OnPropertyChanged("DataSourceViewModel");
            }
        }

        private string title;
        public string Title
        {
            get { return title; }

            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        private string desc;
        public string Desc
        {
            get { return desc; }
            set
            {
                if (desc != value)
                {
                    desc = value;
                    OnPropertyChanged("Desc");
                }
            }
        }

        protected ObservableCollection<ItemViewModel> children;
        public ObservableCollection<ItemViewModel> Children
        {
            get { return this.children; }
        }
        /// <summary>
        /// This lock covers only AddChildItem and RemoveChildItem; code that reads Children
        /// directly does not take it.
        /// </summary>
        private object lockerChildren;

        private System.Windows.Controls.UserControl view;
        public System.Windows.Controls.UserControl View
        {
            get { return view; }
            set
            {
                if (view != value)
                {
                    view = value;

                    OnPropertyChanged("View");
                }
            }
        }

        public ItemViewModel(System.Windows.Controls.UserControl aView, AllInOneViewModel aDataSourceVM)
        {
            if (aDataSourceVM == null)
            {
                throw new System.ArgumentException("Related view model of chart settings must be initialized.");
            }
            DataSourceViewModel = aDataSourceVM;

            Visible = System.Windows.Visibility.Visible;
            IsSelected = false;
            IsExpanded = false;
            parent = null;
            lockerChildren = new Object();
            children = new ObservableCollection<ItemViewModel>();
            View = aView;
        }

        /// <summary>
        /// Adds the child and then makes this node its parent, so expanding the child later also
        /// opens this node.
        /// </summary>
        public void AddChildItem(ItemViewModel childItem)
        {
            lock (lockerChildren)
            {
                children.Add(childItem);
                childItem.Parent = this;
            }
        }

        /// <summary>
        /// Returns false when the child is not in the list. The removed child keeps its Parent
        /// reference.
        /// </summary>
        public bool RemoveChildItem(ItemViewModel childItem)
        {
            lock (lockerChildren)
            {
                return children.Remove(childItem);
            }
        }
    }

    /// <summary>
    /// Settings node for the legend. It edits the legend position of the analog chart only.
    /// </summary>
    public class GeneralViewModel : ItemViewModel
    {
        private LegendPositionViewModel legendPositionVM;
        public LegendPositionViewModel LegendPositionVM
        {
            get { return legendPositionVM; }
            set
            {
                if (legendPositionVM == value)
                {
                    return;
                }

                legendPositionVM = value;
                OnPropertyChanged("LegendPositionVM");
            }
        }

        public GeneralViewModel(System.Windows.Controls.UserControl aView, AllInOneViewModel aDataSourceVM)
            : base(aView, aDataSourceVM)
        {
            // The editor is seeded with the analog chart's current legend placement, orientation
            // and alignment. This needs AnalogViewModel to be set on the data source.
            legendPositionVM = new LegendPositionViewModel(DataSourceViewModel.AnalogViewModel.LegendPlacementProperty, DataSourceViewModel.AnalogViewModel.LegendOrientation, DataSourceViewModel.AnalogViewModel.LegendHorizontalAlignment);
            LegendPositionVM.OnChangeLegendPosition = new ChangeLegendPositionDelegate(OnChangeLegendPositionHandler);
        }

        /// <summary>
        /// Called back by the position editor; it copies all three values to the analog chart, so
        /// they stay consistent with each other.
        /// </summary>
        private void OnChangeLegendPositionHandler()
        {
            DataSourceViewModel.AnalogViewModel.LegendPlacementProperty = LegendPositionVM.Placement;
            DataSourceViewModel.AnalogViewModel.LegendOrientation = LegendPositionVM.Orientation;
            DataSourceViewModel.AnalogViewModel.LegendHorizontalAlignment = LegendPositionVM.HorizontalAlignment;
        }

    }

    /// <summary>
    /// Maps an AutoRange value to booleans for a pair of radio buttons, using ConverterParameter to
    /// name the button's mode.
    /// </summary>
    public class RangeEnumBoolConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// value must be a non-null AutoRange, and parameter must be the name of one of its
        /// members; otherwise parsing or the cast throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = parameter as string;

            if (text == null)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }

            // A number that matches no member of the enum gives UnsetValue, so the binding falls
            // back to its default.
            if (Enum.IsDefined(value.GetType(), value) == false)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }

            object paramValue = Enum.Parse(value.GetType(), text);

            // The "Always" button is checked only for Always. Any other parameter marks the manual
            // button, which is checked for both Never and Once. For example, parameter "Never"
            // with value Once gives true.
            switch ((AutoRange)paramValue)
            {
                case AutoRange.Always:
                    return paramValue.Equals(value);
                default:
                    return ((AutoRange)value).Equals(AutoRange.Never) || ((AutoRange)value).Equals(AutoRange.Once);
            }

        }

        /// <summary>
        /// Only a checked button writes back: an unchecked one gives Binding.DoNothing. The parameter
        /// names the mode.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = parameter as string;
            // value must be a bool. This cast runs before the parameter is checked.
            bool useValue = (bool)value;
            if (!useValue)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            object desiredValue;

            // With no parameter, the result is the member whose number is zero, or UnsetValue if
            // parsing fails.
            if (text == null)
            {
                try
                {
                    desiredValue = Enum.Parse(targetType, "0");
                }
                catch (Exception)
                {
                    desiredValue = System.Windows.DependencyProperty.UnsetValue;
                }
            }
            else
            {
                return Enum.Parse(targetType, text);
            }
            return desiredValue;
        }
    }

    /// <summary>
    /// Settings node for one y axis. Its code matches YAxisViewModel: it sets the axis mode and
    /// edits a fixed From/To range.
    /// </summary>
    class Y2AxisViewModel : ItemViewModel
    {
        private AxisBase axis;
        public AxisBase Axis
        {
            get { return axis; }
            set
            {
                if (axis == value)
                {
                    return;
                }

                axis = value;
                OnPropertyChanged("Axis");
            }
        }

        /// <summary>
        /// Reads and writes the AutoRange of the axis object itself, so the chart follows at once.
        /// </summary>
        public AutoRange RangeMode
        {
            get { return axis.AutoRange; }
            set
            {
                if (axis.AutoRange == value)
                {
                    return;
                }

                axis.AutoRange = value;

                OnPropertyChanged("RangeMode");

                // When leaving Always, the editable range is loaded from the range the chart shows
                // now. This way the manual fields start from the current view and not from stale
                // numbers.
                if (axis.AutoRange != AutoRange.Always)
                {
                    SetRangeModeToVisual();
                }
            }
        }

        private double fromValue;
        /// <summary>
        /// Each edit sends a new range to the axis, built from this value and the other stored
        /// bound. For example, with a visible range of 0 to 100, setting FromValue to 10 gives 10
        /// to 100.
        /// </summary>
        public double FromValue
        {
            get { return fromValue; }
            set
            {
                if (fromValue == value)
                {
                    return;
                }


                fromValue = value;
                OnPropertyChanged("FromValue");
                UpdateAxisVisibleRange();
            }
        }

        private double toValue;
        public double ToValue
        {
            get { return toValue; }
            set
            {
                if (toValue == value)
                {
                    return;
                }

                toValue = value;
                OnPropertyChanged("ToValue");
                UpdateAxisVisibleRange();
            }
        }

        public Y2AxisViewModel(System.Windows.Controls.UserControl aView, AllInOneViewModel aDataSourceVM, AxisEnum ax)
            : base(aView, aDataSourceVM)
        {
            // The enum picks which shared axis object this node controls. A value outside these
            // three cases leaves axis null.
            switch (ax)
            {
                case AxisEnum.main:
                    axis = aDataSourceVM.AnalogViewModel.YAxisRef;
                    break;

                case AxisEnum.second:
                    axis = aDataSourceVM.AnalogViewModel.Y2AxisRef;
                    break;

                case AxisEnum.binar:
                    axis = aDataSourceVM.BinarViewModel.YAxisRef;
                    break;
            }

            // Loads the initial From/To values from the axis, so the fields match the chart when
            // first shown.
            SetRangeModeToVisual();

            // Each time the settings panel opens, the fields are reloaded, because zooming or
            // auto-ranging may have moved the axis since the panel was last shown.
            aDataSourceVM.ChangeIsSettingsVisibleEvent += new BoolChangeEventHandler((sender, e) =>
            {
                if (e.NewState == true)
                {
                    SetRangeModeToVisual();
                }
            });
        }

        /// <summary>
        /// Sends both stored bounds to the axis as one new DoubleRange.
        /// </summary>
        private void UpdateAxisVisibleRange()
        {
            axis.VisibleRange = new DoubleRange(FromValue, ToValue);
        }

        /// <summary>
        /// The fields are written directly and then announced. Going through the setters would send
        /// each bound back to the axis one at a time.
        /// </summary>
        private void SetRangeModeToVisual()
        {
            // Only a numeric range is read; an axis with any other range type leaves From/To
            // unchanged.
            if (axis.VisibleRange is DoubleRange)
            {
                fromValue = (axis.VisibleRange as DoubleRange).Min;
                toValue = (axis.VisibleRange as DoubleRange).Max;
                OnPropertyChanged("FromValue");
                OnPropertyChanged("ToValue");
            }
        }
    }

    /// <summary>
    /// Settings node for one y axis. It sets the axis mode and edits its visible range, and the
    /// same axis may be drawn by the chart at the same time.
    /// </summary>
    public class YAxisViewModel : ItemViewModel
    {
        private AxisBase axis;
        public AxisBase Axis
        {
            get { return axis; }
            set
            {
                if (axis == value)
                {
                    return;
                }

                axis = value;
                OnPropertyChanged("Axis");
            }
        }

        /// <summary>
        /// Reads and writes the AutoRange of the axis object itself; leaving Always loads the
        /// current visible range into the From/To fields.
        /// </summary>
        public AutoRange RangeMode
        {
            get { return axis.AutoRange; }
            set
            {
                if (axis.AutoRange == value)
                {
                    return;
                }

                axis.AutoRange = value;

                OnPropertyChanged("RangeMode");

                if (axis.AutoRange != AutoRange.Always)
                {
                    SetRangeModeToVisual();
                }
            }
        }

        private double fromValue;
        public double FromValue
        {
            get { return fromValue; }
            set
            {
                if (fromValue == value)
                {
                    return;
                }


                fromValue = value;
                OnPropertyChanged("FromValue");
                // Sends the new lower bound to the axis together with the current ToValue.
                UpdateAxisVisibleRange();
            }
        }

        private double toValue;
        public double ToValue
        {
            get { return toValue; }
            set
            {
                if (toValue == value)
                {
                    return;
                }

                toValue = value;
                OnPropertyChanged("ToValue");
                // Sends the new upper bound to the axis together with the current FromValue.
                UpdateAxisVisibleRange();
            }
        }

        public YAxisViewModel(System.Windows.Controls.UserControl aView, AllInOneViewModel aDataSourceVM, AxisEnum ax)
            : base(aView, aDataSourceVM)
        {
            // Chooses the main or second axis of the analog chart, or the y axis of the on/off
            // chart. Any other value leaves axis null.
            switch (ax)
            {
                case AxisEnum.main:
                    axis = aDataSourceVM.AnalogViewModel.YAxisRef;
                    break;

                case AxisEnum.second:
                    axis = aDataSourceVM.AnalogViewModel.Y2AxisRef;
                    break;

                case AxisEnum.binar:
                    axis = aDataSourceVM.BinarViewModel.YAxisRef;
                    break;
            }

            SetRangeModeToVisual();

            // Reloads From/To from the axis each time the settings panel is shown.
            aDataSourceVM.ChangeIsSettingsVisibleEvent += new BoolChangeEventHandler((sender, e) =>
            {
                if (e.NewState == true)
                {
                    SetRangeModeToVisual();
                }
            });
        }

        private void UpdateAxisVisibleRange()
        {
            axis.VisibleRange = new DoubleRange(FromValue, ToValue);
        }

        private void SetRangeModeToVisual()
        {
            // Only a numeric range is read. The fields are written directly so the axis is not
            // updated again while its own values are being loaded.
            if (axis.VisibleRange is DoubleRange)
            {
                fromValue = (axis.VisibleRange as DoubleRange).Min;
                toValue = (axis.VisibleRange as DoubleRange).Max;
                OnPropertyChanged("FromValue");
                OnPropertyChanged("ToValue");
            }
        }
    }
}
