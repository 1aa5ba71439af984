/*
 * Keeps the display state of one logger channel as bindable strings and flags. The constructor
 * reads the channel's type and decimal format from the configuration and builds its chart view
 * model and chart view. NewDisplayData turns each decoded ChannelValue into texts, error flags and
 * alarm flags, and stamps the PC time. It then calls Refresh, which resets the actual value to the
 * not-available text once no data has arrived within a window derived from the refresh rate.
 * Changes to min or max mark the min/max time marks as out of date. The erase command raises an
 * event that names only this channel.
 */
using Melvitia.GUICompoment.MVVMCommon;

using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.Models;
using Melvitia.Display.MultiLoggers;
using Melvitia.Display.Resources;
using EvdaVan.ConvertUtils;

using Melvitia.Display.Views.MultiLogger.Graph;

using System.Collections;
using System.Windows.Controls;
using System;

using System.Windows.Threading;

namespace Melvitia.Display.ViewModels.MultiLogger
{
    public class ChannelViewModel : SharedPropertiesViewModel
    {
        /// <summary>
        /// Raised by EraseChannelMinMaxValuesCommand with the device serial number as a BCD int and
        /// a 16-bit mask in which only this channel's bit is set.
        /// </summary>
        public event EventHandler<EraseMinMaxValuesEventArgs> EraseMinMaxValuesEvent;
        /// <summary>
        /// Created in the constructor with GraphVM as its data context, and disposed on the main
        /// dispatcher in Dispose.
        /// </summary>
        GraphItemByChannelWrap graphView;
        public ContentControl GraphItem
        {
            get
            {
                return graphItem;
            }
            set
            {
                graphItem = value;
                OnPropertyChanged("GraphItem");
            }
        }
        private System.Windows.Controls.ContentControl graphItem;

        public ChanByChanChartViewModel GraphVM
        {
            get
            {
                return graphVM;
            }
            set
            {
                graphVM = value;
                OnPropertyChanged("GraphVM");
            }
        }
        private ChanByChanChartViewModel graphVM;

        public ChannelMultilogger ChannelData { get; private set; }
        public DeviceDisplaySettingsModel DeviceSettings { get; private set; }
        public MinMaxTimeMarksModel MinMaxTimeMarks { get; private set; }
        /// <summary>
        /// Cast with as, so it is null when the settings hold another configuration type; the
        /// members that read it, such as setChannelType, then throw NullReferenceException.
        /// </summary>
        public ConfigurationMultiLogger Configuration { get { return (DeviceSettings.Configuration as ConfigurationMultiLogger); } }
        public bool IsDashBoardTile { get; set; }

        /// <summary>
        /// The getter reads GraphVM; the setter first adds or removes the channel number in the
        /// device settings, then updates GraphVM and notifies, with no check whether the value
        /// changed.
        /// </summary>
        public bool IsGraphItemVisible
        {
            get
            {
                return GraphVM.IsGraphItemVisible;
            }
            set
            {
                if (value)
                    DeviceSettings.AddChannelIsVisibleGraph(ChannelData.Number);
                else
                    DeviceSettings.RemoveChannelIsVisibleGraph(ChannelData.Number);

                GraphVM.IsGraphItemVisible = value;

                OnPropertyChanged("IsGraphItemVisible");
            }
        }

        /// <summary>
        /// IsAnalog, IsBinar and IsCounter are set once by setChannelType and notify only on a real
        /// change.
        /// </summary>
        public bool IsAnalog
        {
            get
            {
                return isAnalog;
            }
            set
            {
                if (isAnalog != value)
                {
                    isAnalog = value;

                    OnPropertyChanged("IsAnalog");
                }
            }
        }
        private bool isAnalog;

        public bool IsBinar
        {
            get
            {
                return isBinar;
            }
            set
            {
                if (isBinar != value)
                {
                    isBinar = value;

                    OnPropertyChanged("IsBinar");
                }
            }
        }
        private bool isBinar;

        public bool IsCounter
        {
            get
            {
                return isCounter;
            }
            set
            {
                if (isCounter != value)
                {
                    isCounter = value;

                    OnPropertyChanged("IsCounter");
                }
            }
        }
        private bool isCounter;

        /// <summary>
        /// Notifies on every set, with no equality check; it starts as the not-available text and
        /// Refresh puts that text back when data goes stale.
        /// </summary>
        public string ActualValue
        {
            get
            {
                return actualValue;
            }
            set
            {
                actualValue = value;

                OnPropertyChanged("ActualValue");
            }
        }
        private string actualValue = StrLocal.NAStr;

        public bool IsActValErr
        {
            get
            {
                return isActValErr;
            }
            set
            {
                if (isActValErr != value)
                {
                    isActValErr = value;

                    OnPropertyChanged("IsActValErr");
                }
            }
        }
        private bool isActValErr;

        public string ActValErr
        {
            get
            {
                return actValErr;
            }
            set
            {
                if (actValErr != value)
                {
                    actValErr = value;

                    OnPropertyChanged("ActValErr");
                }
            }
        }
        private string actValErr;

        /// <summary>
        /// Cleared to an empty string on each NewDisplayData and filled only for a device-state
        /// error code found in the error table.
        /// </summary>
        public string ErrorDesc
        {
            get
            {
                return errorDesc;
            }
            set
            {
                if (errorDesc == value)
                    return;

                errorDesc = value;
                OnPropertyChanged("ErrorDesc");
            }
        }
        private string errorDesc;


        /// <summary>
        /// Device timestamp of the last value; it is set only by NewDisplayData and holds the
        /// DateTime default until then.
        /// </summary>
        public DateTime LastDeviceValueTime => lastDeviceValueTime;
        private DateTime lastDeviceValueTime;

        /// <summary>
        /// Whole seconds since lastPCTimeRefresh, recomputed by Refresh and compared there with
        /// StaleSeconds.
        /// </summary>
        public int NumberSeconds
        {
            get
            {
                return numberSeconds;
            }
            set
            {
                numberSeconds = value;
                OnPropertyChanged("NumberSeconds");
            }
        }
        private int numberSeconds = 0;

        /// <summary>
        /// A real change also calls needActualizeMinMaxTimeMarks; since the field starts as the
        /// not-available text, the first real value usually triggers it.
        /// </summary>
        public string MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                if (minValue != value)
                {
                    minValue = value;

                    OnPropertyChanged("MinValue");

                    needActualizeMinMaxTimeMarks();
                }
            }
        }
        private string minValue = StrLocal.NAStr;

        public string MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                if (maxValue != value)
                {
                    maxValue = value;

                    OnPropertyChanged("MaxValue");

                    needActualizeMinMaxTimeMarks();
                }
            }
        }
        private string maxValue = StrLocal.NAStr;

        /// <summary>
        /// The min/max error flags and texts are updated only for non-binary channels.
        /// </summary>
        public bool IsMinValErr
        {
            get
            {
                return isMinValErr;
            }
            set
            {
                if (isMinValErr != value)
                {
                    isMinValErr = value;

                    OnPropertyChanged("IsMinValErr");
                }
            }
        }
        private bool isMinValErr;

        public string MinValErr
        {
            get
            {
                return minValErr;
            }
            set
            {
                if (minValErr != value)
                {
                    minValErr = value;

                    OnPropertyChanged("MinValErr");
                }
            }
        }
        private string minValErr;

        public bool IsMaxValErr
        {
            get
            {
                return isMaxValErr;
            }
            set
            {
                if (isMaxValErr != value)
                {
                    isMaxValErr = value;

                    OnPropertyChanged("IsMaxValErr");
                }
            }
        }
        private bool isMaxValErr;

        public string MaxValErr
        {
            get
            {
                return maxValErr;
            }
            set
            {
                if (maxValErr != value)
                {
                    maxValErr = value;

                    OnPropertyChanged("MaxValErr");
                }
            }
        }
        private string maxValErr;

        #region alarms
        /// <summary>
        /// Notifying IsAlarm as well keeps the derived IsAlarm binding current.
        /// </summary>
        public bool IsAlarm1
        {
            get
            {
                return isAlarm1;
            }
            set
            {
                if (isAlarm1 != value)
                {
                    isAlarm1 = value;
                    OnPropertyChanged("IsAlarm1");
                    OnPropertyChanged("IsAlarm");
                }
            }
        }
        private bool isAlarm1;

        public bool IsAlarm2
        {
            get
            {
                return isAlarm2;
            }
            set
            {
                if (isAlarm2 != value)
                {
                    isAlarm2 = value;
                    OnPropertyChanged("IsAlarm2");
                    OnPropertyChanged("IsAlarm");
                }
            }
        }
        private bool isAlarm2;

        public bool IsAlarm { get { return IsAlarm1 || IsAlarm2; } }
        #endregion alarms

        /// <summary>
        /// Format string built once from ChannelData.Decimals and passed to float.ToString for the
        /// actual, min and max values.
        /// </summary>
        private string decimalNumber;

        #region commands
        public RelayCommand EraseChannelMinMaxValuesCommand { get; private set; }
        #endregion commands

        /// <summary>
        /// Local PC time of the last NewDisplayData call, or of construction; it is the base for
        /// the staleness check in Refresh.
        /// </summary>
        private DateTime lastPCTimeRefresh;

        /// <summary>
        /// Order matters: ChannelData and DeviceSettings must be set before decimalNumber and
        /// setChannelType read them, and GraphVM must exist before it becomes the graph view's data
        /// context.
        /// </summary>
        public ChannelViewModel(Dispatcher aMainDispatcher, DisplayModel aDisplayModel, GraphViewModel aGraphViewModel,
                                DeviceDisplaySettingsModel aDeviceSettings, ChannelMultilogger channelData, 
                                MinMaxTimeMarksModel aMinMaxTimeMarks)
            : base(aMainDispatcher, aDisplayModel, aGraphViewModel)
        {
            MinMaxTimeMarks = aMinMaxTimeMarks;
            lastPCTimeRefresh = DateTime.Now;
            
            if (channelData == null)
                throw new ArgumentNullException(nameof(channelData));

            ChannelData = channelData;

            DeviceSettings = aDeviceSettings;

            decimalNumber = Numerics.GetDecimalsAsString(ChannelData.Decimals);

            setChannelType();

            GraphVM = GraphViewModel.NewChanByChanChart(this);

            graphView = new GraphItemByChannelWrap();
            graphView.DataContext = GraphVM;

            GraphItem = graphView;

            // Channel numbers are used 1-based: channel 3 sets bit 2; a number outside 1 to 16
            // makes the BitArray indexer throw. The event is raised only if it has subscribers.
            EraseChannelMinMaxValuesCommand = new RelayCommand(o =>
            {
                // сбрасываем значения мин/макс только для ЭТОГО канала
                BitArray aChannelsList = new BitArray(16);
                aChannelsList[ChannelData.Number - 1] = true; ;
                if (EraseMinMaxValuesEvent != null)
                    EraseMinMaxValuesEvent(this, new EraseMinMaxValuesEventArgs((DeviceSettings.Configuration.SerialNumber).ToBCDInt(), aChannelsList));
            });
        }

        #region public methods

        /// <summary>
        /// Takes one decoded channel triple with its device time and alarm bits, updates every
        /// bound property, then calls Refresh so NumberSeconds starts again from 0.
        /// </summary>
        internal void NewDisplayData(ChannelValue channelValue, DateTime valueTime, bool isAlarm1, bool isAlarm2)
        {

            float value;

            // For binary channels a value of 0 shows the false description and any other value the
            // true one. Input 2 uses the A pair of descriptions and any other input uses the B
            // pair.
            if (IsBinar)
            {
                value = channelValue.Actual.Value;

                if (ChannelData.Input == 2)
                {
                    if (value == 0)
                        ActualValue = Configuration.BinaryStateFalseDescriptionA;
                    else
                        ActualValue = Configuration.BinaryStateTrueDescriptionA;

                    // Min equal to 1e8 and max equal to -1e8 show the not-set text; otherwise 0
                    // maps to the false description and anything else to the true one.
                    MinValue = channelValue.Min.Value == 100000000f ? StrLocal.NotSetStr : channelValue.Min.Value == 0 ? Configuration.BinaryStateFalseDescriptionA : Configuration.BinaryStateTrueDescriptionA;
                    MaxValue = channelValue.Max.Value == -100000000f ? StrLocal.NotSetStr : channelValue.Max.Value == 0 ? Configuration.BinaryStateFalseDescriptionA : Configuration.BinaryStateTrueDescriptionA;
                }
                else
                {
                    if (value == 0)
                        ActualValue = Configuration.BinaryStateFalseDescriptionB;
                    else
                        ActualValue = Configuration.BinaryStateTrueDescriptionB;

                    MinValue = channelValue.Min.Value == 100000000f ? StrLocal.NotSetStr : channelValue.Min.Value == 0 ? Configuration.BinaryStateFalseDescriptionB : Configuration.BinaryStateTrueDescriptionB;
                    MaxValue = channelValue.Max.Value == -100000000f ? StrLocal.NotSetStr : channelValue.Max.Value == 0 ? Configuration.BinaryStateFalseDescriptionB : Configuration.BinaryStateTrueDescriptionB;
                }
            }
            else
            {
                // Analog and counter channels show formatted numbers and use the same 1e8 and -1e8
                // values as not-set markers.
                ActualValue = channelValue.Actual.Value.ToString(decimalNumber);

                MinValue = (channelValue.Min.Value == 1e8f) ? StrLocal.NotSetStr :
                    channelValue.Min.Value.ToString(decimalNumber);

                MaxValue = (channelValue.Max.Value == -1e8f) ? StrLocal.NotSetStr :
                    channelValue.Max.Value.ToString(decimalNumber);

                // Any state other than Normal counts as an error; the error texts change only
                // while flagged, so they keep the last error text after the state returns to
                // Normal.
                IsMinValErr = !(channelValue.Min.State == FloatStateEnum.Normal);
                IsMaxValErr = !(channelValue.Max.State == FloatStateEnum.Normal);

                if (IsMinValErr)
                    MinValErr = channelValue.Min.ToString();

                if (IsMaxValErr)
                    MaxValErr = channelValue.Max.ToString();
            }

            // Reset on every call so that a description from an earlier error does not remain.
            ErrorDesc = "";

            IsActValErr = !(channelValue.Actual.State == FloatStateEnum.Normal);
            if (IsActValErr)
            {
                ActValErr = channelValue.Actual.ToString();
                // For a device-state error the value is truncated to an int code and looked up in
                // DEV_ERR_CODE; an unknown code leaves ErrorDesc empty.
                if (channelValue.Actual.State == FloatStateEnum.DeviceState)
                {
                    int intValue = 0;
                    try
                    {
                        intValue = (int)channelValue.Actual.Value;
                    }
                    catch { }
                    if (Consts.DEV_ERR_CODE.ContainsKey(intValue))
                        ErrorDesc = Consts.DEV_ERR_CODE[intValue];
                }
            }

            IsAlarm1 = isAlarm1;
            IsAlarm2 = isAlarm2;

            lastDeviceValueTime = valueTime;

            // Resetting the PC timestamp before Refresh keeps the new ActualValue from being
            // replaced at once by the not-available text.
            lastPCTimeRefresh = DateTime.Now;

            Refresh();
        }

        /// <summary>
        /// A channel counts as analog only when the configuration reports its input as neither
        /// binary nor counter.
        /// </summary>
        private void setChannelType()
        {
            IsBinar = Configuration.IsProbeBinary(ChannelData.Input);
            IsCounter = Configuration.IsProbeCounter(ChannelData.Input);

            IsAnalog = !IsBinar && !IsCounter;
        }

        /// <summary>
        /// Called only from the MinValue and MaxValue setters when the text actually changes.
        /// </summary>
        private void needActualizeMinMaxTimeMarks()
        {
            DeviceSettings.NeedMinMaxTimeMarks = true;
            MinMaxTimeMarks.SetNotActualValues();
        }

        internal void SetGraphItemVisibility(bool isVisble)
        {
            IsGraphItemVisible = isVisble;
        }
        #endregion public methods

        /// <summary>
        /// Seconds after which a value read at the given refresh rate counts as no longer actual.
        /// </summary>
        internal static int StaleSeconds(UInt16 highRefreshRate)
        {
            int seconds;
            // Worked values: a rate of 0 or 1 gives 2; a rate of 5 gives 10 and 9 gives 18; 10
            // gives 20 and 30 gives 40.
            if (highRefreshRate < 2)
            {
                seconds = 2;
            }
            else if (highRefreshRate < 10)
            {
                seconds = (int)highRefreshRate * 2;
            }
            else
            {
                seconds = (int)highRefreshRate + 10;
            }
            return seconds;
        }

        /// <summary>
        /// Compares the truncated elapsed seconds against the threshold with a strict greater-than;
        /// at refresh rate 5 the threshold is 10, so 11 seconds without data resets ActualValue.
        /// Min and max texts are left unchanged.
        /// </summary>
        internal void Refresh()
        {
            int seconds = StaleSeconds(DeviceSettings.SharedSettings.Refresh);

            NumberSeconds = (int)DateTime.Now.Subtract(lastPCTimeRefresh).TotalSeconds;

            if (NumberSeconds > seconds)
                ActualValue = StrLocal.NAStr;
        }

        #region IDisposable implementation

        private bool isDisposed = false; // to detect redundant calls

        /// <summary>
        /// The graph view's disposal is queued with BeginInvoke to run on the main dispatcher, so
        /// it may still be pending when this returns. From the finalizer (disposing false) nothing
        /// is released, but the flag is still set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    mainDispatcher.BeginInvoke(new Action(() =>
                    {
                        if (graphView != null)
                        {
                            graphView.Dispose();
                        }
                    }));
                }                
            }
            isDisposed = true;
        }

        public override void Dispose()
        {
            Dispose(true);
            // Suppresses finalization so the finalizer does not call Dispose(false) again after an
            // explicit Dispose.
            GC.SuppressFinalize(this);
        }

        ~ChannelViewModel()
        {
            Dispose(false);
        }
        #endregion  IDisposable implementation
    }
}
