/*
 * Builds the all-in-one record graph, which draws every channel of the controller's series
 * container in one of two shared charts: an analog chart and a binary chart. The constructor
 * creates both chart item view models, the view bound to this object and the settings view model,
 * whose view becomes the options panel. Load then turns each shared series into a line and sends
 * it to the analog or binary chart by its IsBinar flag. It then picks which chart fills the main
 * panel and which, if any, fills the secondary one. A change to settings visibility is reported
 * both as a property change and through ChangeIsSettingsVisibleEvent.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Melvitia.Turtle.ControlLibrary.Colors.Graph;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Settings;
using Melvitia.Record.RecordGUI.RecordDataGraph.Views.Graphs;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs
{
    public class AllInOneViewModel: ViewModelBase
    {
        #region Properties

        private RecordDataGraphController controller;
        private AllInOneItemViewModel analogViewModel;
        private AllInOneItemViewModel binarViewModel;
        private IRange sharedXRange;
        private object mainPanel;
        private object secondaryPanel;
        private int binarChannelsCount;
        private int totalChannelsCount;
        private object optionsPanel;
        private bool isSettingsVisible;
        private AllInOneGraphSettingsViewModel settingsVM;

        public RecordDataGraphController Controller
        {
            get { return controller; }
            set
            {
                // Returning early on an equal value keeps PropertyChanged from firing when nothing
                // changed; every setter in this class follows the same pattern.
                if (controller == value)
                {
                    return;
                }

                controller = value;
                OnPropertyChanged("Controller");
            }
        }

        public AllInOneItemViewModel AnalogViewModel
        {
            get { return analogViewModel; }
            set
            {
                if (analogViewModel == value)
                {
                    return;
                }

                analogViewModel = value;
                OnPropertyChanged("AnalogViewModel");
            }
        }

        public AllInOneItemViewModel BinarViewModel
        {
            get { return binarViewModel; }
            set
            {
                if (binarViewModel == value)
                {
                    return;
                }

                binarViewModel = value;
                OnPropertyChanged("BinarViewModel");
            }
        }

        /// <summary>
        /// This class only changes the shared X range through this setter; nothing in the
        /// constructor or Load assigns it.
        /// </summary>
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

        /// <summary>
        /// Reads the count from Controller, not from this object's BinarChannelsCount, and raises
        /// no change notification of its own. A controller count of 0 gives true and a count of 3
        /// gives false.
        /// </summary>
        public bool AnalogScrollBarVisible
        {
            get { return Controller.BinarChannelsCount == 0; }
        }

        public object MainPanel
        {
            get { return mainPanel; }
            set
            {
                if (mainPanel == value)
                {
                    return;
                }

                mainPanel = value;
                OnPropertyChanged("MainPanel");
            }
        }

        public object SecondaryPanel
        {
            get { return secondaryPanel; }
            set
            {
                if (secondaryPanel == value)
                {
                    return;
                }

                secondaryPanel = value;
                OnPropertyChanged("SecondaryPanel");
            }
        }

        public int BinarChannelsCount
        {
            get { return binarChannelsCount; }
            set
            {
                if (binarChannelsCount == value)
                {
                    return;
                }

                binarChannelsCount = value;
                OnPropertyChanged("BinarChannelsCount");
            }
        }

        public int TotalChannelsCount
        {
            get { return totalChannelsCount; }
            set
            {
                if (totalChannelsCount == value)
                {
                    return;
                }

                totalChannelsCount = value;
                OnPropertyChanged("TotalChannelsCount");
            }
        }

        public event BoolChangeEventHandler ChangeIsSettingsVisibleEvent;
        /// <summary>
        /// Settings visibility is the one property here that also raises an event.
        /// </summary>
        public bool IsSettingsVisible
        {
            get { return isSettingsVisible; }
            set
            {
                if (isSettingsVisible == value)
                {
                    return;
                }

                isSettingsVisible = value;
                OnPropertyChanged("IsSettingsVisible");

                // The event fires after PropertyChanged and only when the value really changes,
                // carrying the new value; with no subscribers it is skipped.
                if (ChangeIsSettingsVisibleEvent != null)
                {
                    ChangeIsSettingsVisibleEvent(this, new BoolChangeEventArgs(value));
                }
            }
        }

        public object OptionsPanel
        {
            get { return optionsPanel; }
            set
            {
                if (optionsPanel == value)
                {
                    return;
                }

                optionsPanel = value;
                OnPropertyChanged("OptionsPanel");
            }
        }

        public AllInOneGraphSettingsViewModel SettingsVM
        {
            get { return settingsVM; }
            set
            {
                if (settingsVM == value)
                {
                    return;
                }

                settingsVM = value;
                OnPropertyChanged("SettingsVM");
            }
        }

        public UserControl View { get; private set; }

        #endregion

        #region Constructors

        public AllInOneViewModel(RecordDataGraphController aRoot)
        {
            // Registers the custom theme under the name "Melvitia" before any chart view below is
            // created.
            ThemeManager.AddTheme("Melvitia", new MelvitiaTheme());

            controller = aRoot;

            // The analog chart view receives this view model, while the binary chart view is built
            // without one.
            analogViewModel = new AllInOneItemViewModel(aRoot, new RecordDataGraphAllInOneAnalog(this));

            binarViewModel = new AllInOneItemViewModel(aRoot, new RecordDataGraphAllInOneBinar());


            // The composite view is bound to this object and exposed through View.
            View = new RecordDataGraphAllInOne
            {
                DataContext = this
            };
            
            // Fields are set directly here, so no PropertyChanged is raised during construction;
            // settings start hidden and the options panel starts as the settings view.
            isSettingsVisible = false;
            settingsVM = new AllInOneGraphSettingsViewModel(this);
            optionsPanel = settingsVM.View;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Call after construction, once Controller.SeriesDataContainer holds the series. Each call
        /// appends new lines to both item view models and reselects the panels, and nothing is
        /// removed here. The two counts decide the layout and are taken as given, not recounted
        /// from the container.
        /// </summary>
        public void Load(int binarChannelsCount, int totalChannelsCount)
        {
            BinarChannelsCount = binarChannelsCount;
            TotalChannelsCount = totalChannelsCount;

            // One colour index runs across both charts, so colours follow container order
            // regardless of type: analog, binary, analog gets colours 0, 1 and 2.
            int lineColorIdx = 0;

            foreach (SharedSeriesDataItem sharedData in Controller.SeriesDataContainer)
            {
                // Every line uses the Y axis id "yax", and binary series are drawn as digital
                // lines.
                var lineRenderableSerie = new FastLineRenderableSeries
                {
                    DataSeries = sharedData.Data,
                    SeriesColor = GraphLineColors.GetLineColor(lineColorIdx),
                    YAxisId = "yax",
                    IsDigitalLine = sharedData.IsBinar
                };
                ++lineColorIdx;

                var viewModel = new ChartSeriesViewModel(sharedData.Data, lineRenderableSerie);

                // Binary lines also carry the texts for their true and false states; analog lines
                // need only the series view model.
                if (sharedData.IsBinar)
                {
                    BinarViewModel.AddNewLine(viewModel, sharedData.BinarStateTrueDescription,
                        sharedData.BinarStateFalseDescription);
                }
                else
                {
                    AnalogViewModel.AddNewLine(viewModel);
                }
            }
            
            // Panel choice with 5 channels in total: 0 binary puts the analog chart alone in the
            // main panel, 5 binary puts the binary chart alone, and 2 binary uses analog as main
            // and binary as secondary. With 0 channels in total the first branch wins.
            if (BinarChannelsCount == 0) //all data are analog
            {
                this.MainPanel = AnalogViewModel.View;
                this.SecondaryPanel = null;
                return;
            }

            if (BinarChannelsCount == TotalChannelsCount) //all data are binar
            {
                this.MainPanel = BinarViewModel.View;
                this.SecondaryPanel = null;
                return;
            }

            //there are mixed data (both analog and binar)
            this.MainPanel = AnalogViewModel.View;
            this.SecondaryPanel = BinarViewModel.View;
        }

        #endregion

    }
}
