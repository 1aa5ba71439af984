/*
 * Drives the combined graph view of a multi-logger display, splitting channels between an analog
 * and a binary AllInOneItemViewModel and deciding which chart views fill the main and secondary
 * panels. NewData counts channels for each newly seen device to pick the layout. It then queues on
 * the UI dispatcher the creation of a line the first time a ChannelViewModel is seen, and the
 * appending of the sample. ReLoad discards all lines and views and starts over, queuing disposal
 * of the old charts; the constructor calls it, so both item view models exist before any data
 * arrives.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.Models;
using Melvitia.Display.MultiLoggers;
using Melvitia.Display.Resources;
using Melvitia.Display.Views.MultiLogger.Graph;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary;
using Melvitia.Turtle.ControlLibrary.Colors.Graph;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Melvitia.Display.ViewModels.MultiLogger.Graph
{
    public class AllInOneViewModel : ViewModelBase, IDisposable
    {
        #region Fields

        #region mainDispatcher field
        /// <summary>
        /// The UI dispatcher; chart views and lines are created and changed through it.
        /// </summary>
        private System.Windows.Threading.Dispatcher mainDispatcher;
        #endregion

        #region channelToSeriesRelations field
        /// <summary>
        /// Maps each channel to its line; it is read and written only inside actions run on
        /// mainDispatcher.
        /// </summary>
        private Dictionary<ChannelViewModel, IChartSeriesViewModel> channelToSeriesRelations;

        public Dictionary<ChannelViewModel, IChartSeriesViewModel> ChannelToSeriesRelations
        {
            get
            {
                return channelToSeriesRelations;
            }

            set
            {
                if(channelToSeriesRelations == value)
                {
                    return;
                }

                channelToSeriesRelations = value;
                OnPropertyChanged("ChannelToSeriesRelations");
            }
        }
        #endregion
        #region analogViewModel field
        private AllInOneItemViewModel analogViewModel;
        public AllInOneItemViewModel AnalogViewModel
        {
            get
            {
                return analogViewModel;
            }
            set
            {
                if(analogViewModel == value)
                {
                    return;
                }
                analogViewModel = value;
                OnPropertyChanged("AnalogViewModel");
            }
        }
        #endregion

        #region binarViewModel field
        private AllInOneItemViewModel binarViewModel;
        public AllInOneItemViewModel BinarViewModel
        {
            get
            {
                return binarViewModel;
            }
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
        #endregion

        #region mainPanel field
        private ContentControl mainPanel;

        public ContentControl MainPanel
        {
            get
            {
                return mainPanel;
            }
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
        #endregion

        #region secondaryPanel field
        private ContentControl secondaryPanel;

        public ContentControl SecondaryPanel
        {
            get
            {
                return secondaryPanel;
            }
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

        public Models.DisplayModel DisplayModel { get; private set; }
        #endregion

        #region analogChart field
        private GraphAllInOneAnalogWrap analogChart;//Only for IDispose
        #endregion

        #region binarChart field
        private GraphAllInOneBinarWrap binarChart;//Only for IDisposable
        #endregion

        #region binarChannelsCounter field
        /// <summary>
        /// Counts of binary channels and of all channels over the devices seen so far; UpdateLayout
        /// compares the two.
        /// </summary>
        private int binarChannelsCounter;
        #endregion

        #region totalChannelsCounter field
        private int totalChannelsCounter;
        #endregion

        #region deviceInfo fields
        /// <summary>
        /// Serial numbers of devices already counted, so each device's channels are counted only
        /// once until ResetLayout.
        /// </summary>
        private List<int> deviceInfo;
        #endregion

        #endregion Fields

        #region Constructor

        /// <summary>
        /// ViewModel for all in one graph
        /// </summary>
        public AllInOneViewModel(System.Windows.Threading.Dispatcher aMainDispatcher, DisplayModel aDisplayModel)
        {
            mainDispatcher = aMainDispatcher;
            DisplayModel = aDisplayModel;

            analogViewModel = null;
            binarViewModel = null;
            deviceInfo = new List<int>();
            // ReLoad builds the two item view models and an empty dictionary; the old-chart
            // release it starts has nothing to dispose here.
            ReLoad();
        }

        #endregion Constructor

        #region Methods


        #region public



        public void NewData(DeviceInput aInputConf, ChannelViewModel aChannelViewModel, DateTime aValueTime, ChannelValue aValue, bool aIsInterrupt, string aBinStateTrue, string aBinStateFalse)
        {
            // On the first sample from a device, all of that device's configured channels are
            // counted, not only the one delivering data. E.g. a device with three channels, one of
            // them on a binary probe, gives 1 binary out of 3 total, which yields the mixed
            // layout.
            int deviceId = aChannelViewModel.Configuration.SerialNumber.ToInt();

            if (deviceInfo.Count == 0 || !deviceInfo.Contains(deviceId))
            {
                deviceInfo.Add(deviceId);
                foreach(var chanConf in aChannelViewModel.Configuration.Channels)
                {
                    var inputConf = aChannelViewModel.Configuration.GetInput(chanConf.Input);
                    if(inputConf != null && inputConf.IsProbeBinary)
                    {
                        binarChannelsCounter++;
                    }
                    totalChannelsCounter++;
                }
                // This runs synchronously on the dispatcher, so the panels are set before the line
                // for this sample is queued.
                UpdateLayout();
            }
            // A channel without an input configuration is treated as analog and labelled as
            // calculated below.
            bool IsInputBinary = (aInputConf != null && aInputConf.IsProbeBinary);
            // The rest is queued, so the dictionary and the line objects are touched only on the
            // dispatcher's thread; the caller returns before the sample is plotted.
            mainDispatcher.BeginInvoke(
                new Action(() =>
                {
                    IChartSeriesViewModel seriesViewModel;
                    
                    AllInOneItemViewModel seriesCollection = AnalogViewModel;
                    if (IsInputBinary)
                    {
                        seriesCollection = BinarViewModel;
                    }

                    // The first sample of a channel creates its line in the analog or binary item
                    // and records it; later samples reuse that line.
                    if (!ChannelToSeriesRelations.TryGetValue(aChannelViewModel, out seriesViewModel))
                    {
                        string endesc = "";
                        // On a custom display, the device description prefixes the line name.
                        if (DisplayModel.IsCustomDisplay)
                        {
                            endesc = aChannelViewModel.Configuration.DeviceDescription + ": ";
                        }
                        string desc = "";
                        if (aInputConf == null)
                        {
                            desc = endesc + String.Format("{0} - ", StrLocal.CalculatedStr) + aChannelViewModel.ChannelData.Description;
                        }
                        else
                        {
                            desc = endesc + aInputConf.Description + " - " + aChannelViewModel.ChannelData.Description;
                        }

                        // GraphRange is truncated to whole seconds and sets both the line's buffer
                        // capacity and the display window.
                        seriesViewModel = seriesCollection.CreateNewLine(IsInputBinary, desc, (int)aChannelViewModel.DeviceSettings.GraphRange, aBinStateTrue, aBinStateFalse);

                        ChannelToSeriesRelations.Add(aChannelViewModel, seriesViewModel);
                    }
                    seriesCollection.AddActualData(seriesViewModel,
                                                aValueTime,
                                                aValue,
                                                aIsInterrupt,
                                                (int)aChannelViewModel.DeviceSettings.GraphRange);
                })
            );
        }

        /// <summary>
        /// Chooses panels from the counters: with no binary channels only the analog chart is
        /// shown; with all channels binary only the binary chart is shown; otherwise the analog
        /// chart goes in MainPanel and the binary chart in SecondaryPanel. Invoke blocks the caller
        /// until this is done.
        /// </summary>
        internal void UpdateLayout()
        {
            mainDispatcher.Invoke(
                new Action(() =>
                {
                    if(binarChannelsCounter == 0)
                    {
                        // Charts are created once and reused; each is bound to the item view model
                        // current at its creation, so after ReLoad the fields must be cleared for
                        // a new chart to bind to the new view models.
                        if(analogChart == null)
                        {
                            analogChart = new GraphAllInOneAnalogWrap();
                            analogChart.DataContext = AnalogViewModel;
                        }
                        MainPanel = analogChart;
                        SecondaryPanel = null;
                        return;
                    }

                    if(binarChannelsCounter == totalChannelsCounter)
                    {
                        if(binarChart == null)
                        {
                            binarChart = new GraphAllInOneBinarWrap();
                            binarChart.DataContext = BinarViewModel;
                        }
                        MainPanel = binarChart;
                        SecondaryPanel = null;
                        return;
                    }


                    if (analogChart == null)
                    {
                        analogChart = new GraphAllInOneAnalogWrap();
                        analogChart.DataContext = AnalogViewModel;
                    }
                    MainPanel = analogChart;
                    if (binarChart == null)
                    {
                        binarChart = new GraphAllInOneBinarWrap();
                        binarChart.DataContext = BinarViewModel;
                    }
                    SecondaryPanel = binarChart;
                })
            );
        }

        /// <summary>
        /// Drops the chart references without disposing them and clears the device list and
        /// counters, so the next sample from any device recounts and rebuilds the layout. ReLoad
        /// has already handed the old charts to ReleaseGraph before this runs.
        /// </summary>
        internal void ResetLayout()
        {
            analogChart = null;
            binarChart = null;
            deviceInfo.Clear();
            binarChannelsCounter = 0;
            totalChannelsCounter = 0;
        }
        #endregion

        #region protected


        #endregion

        #region privates
        #region public methods

        /// <summary>
        /// Add multiple lines in the chart while reloading.
        /// </summary>
        public void ReLoad()
        {
            // This must run before ResetLayout, because it captures the current chart fields,
            // which ResetLayout then clears.
            ReleaseGraph();

            AnalogViewModel = new AllInOneItemViewModel(DisplayModel);
            BinarViewModel = new AllInOneItemViewModel(DisplayModel);

            // A new dictionary means every channel gets a fresh line in the new item view models
            // on its next sample.
            ChannelToSeriesRelations = new Dictionary<ChannelViewModel, IChartSeriesViewModel>();
            // Assigned here so that CreateNewLine on the binary item adds state names to this
            // provider rather than creating its own.
            BinarViewModel.BinLabelProvider = new BinarLabelProvider();

            ResetLayout();
        }
        #endregion

        #region private methods

        private void ReleaseGraph()
        {
            // The charts are captured in locals because disposal is queued, and the fields may be
            // cleared or replaced before it runs.
            GraphAllInOneAnalogWrap oldAnalogChart = analogChart;
            GraphAllInOneBinarWrap oldBinarChart = binarChart;
            mainDispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (oldAnalogChart != null)
                    {
                        oldAnalogChart.Dispose();
                        // A field is cleared only if it still holds the disposed chart, so a chart
                        // created since the capture is kept.
                        if (analogChart == oldAnalogChart)
                        {
                            analogChart = null;
                        }
                    }

                    if (oldBinarChart != null)
                    {
                        oldBinarChart.Dispose();
                        if (binarChart == oldBinarChart)
                        {
                            binarChart = null;
                        }
                    }
                })
            );
        }
        #endregion
        #endregion
        /// <summary>
        /// Disposal of the charts is queued on the dispatcher, so it finishes after this returns.
        /// </summary>
        public void Dispose()
        {
            ReleaseGraph();
        }
        #endregion Methods
    }

}
