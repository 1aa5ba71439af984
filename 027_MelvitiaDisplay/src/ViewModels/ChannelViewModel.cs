/*
 * Base of a channel of the new-generation device displays. It keeps the channel's configuration
 * (the one it was built with, or a newer one a subclass finds), its decoded current data, which
 * the device's decoded-data object shares, and the texts and flags the views show. NewDisplayData
 * folds the alarms, shows the values and passes the value to the chart; ShowValues alone shows the
 * current value again, as not available once it is older than the display's refresh allows.
 */
using EvdaVan.ConvertUtils;
using Melvitia.Types;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.Configuration.Types;
using Melvitia.Display.Models;
using Melvitia.Display.Resources;
using Melvitia.Display.ViewModels.Graphs;
using Melvitia.VisionDataModel;
using System;
using System.Windows.Threading;

namespace Melvitia.Display.ViewModels
{
    /// <summary>
    /// Abstract base of one channel's display state. The constructor calls the overridable
    /// SetChannelType and SetBinaryStatesDesc, so a subclass's overrides run before its own
    /// constructor body does.
    /// </summary>
    public abstract class ChannelViewModel : ViewModelBase, IDisposable
    {
        protected Dispatcher mainDispatcher;
        /// <summary>The channel configuration the view model was built with.</summary>
        protected IChannel firstChannelConf;

        public DisplayModel DisplayModel { get; private set; }
        public GraphViewModel GraphViewModel { get; private set; }
        public DeviceDisplaySettingsModel DeviceSettings { get; private set; }
        public MinMaxTimeMarksChannelModel MinMaxTimeMarks { get; private set; }
        /// <summary>
        /// ShowValues accepts null here and then shows the not-available text. NewDisplayData reads
        /// ValueTime and Actual from it without a check, so it needs a non-null object.
        /// </summary>
        public ChannelCurrentMeasuredDataDecoded ChannelCurrentMeasuredData { get; private set; }

        public abstract CommonData VisionDeviceData { get; }

        /// <summary>
        /// IsGraphItemVisible, ShowValues and the graph line text all read the configuration
        /// through this property and not through firstChannelConf, so a subclass override applies
        /// everywhere.
        /// </summary>
        public virtual IChannel ChannelConfiguration { get { return firstChannelConf; } }

        /// <summary>
        /// When this is false, ShowValues leaves MinValue and MaxValue as they are, which is the
        /// not-available text from initialisation.
        /// </summary>
        public virtual bool HasMinMaxValues { get { return true; } }

        /// <summary>
        /// GraphViewModel.GetChannelSeries uses this as the series name, but only when it first
        /// creates the channel's series.
        /// </summary>
        public virtual string GrafLineDescription { get { return ChannelConfiguration.ToString(); } }

        bool isAnalog;
        public bool IsAnalog { get { return isAnalog; } set { isAnalog = value; OnPropertyChanged("IsAnalog"); } }

        bool isBinar;
        public bool IsBinar { get { return isBinar; } set { isBinar = value; OnPropertyChanged("IsBinar"); } }

        string binaryStateTrueDesc;
        public string BinaryStateTrueDesc { get { return binaryStateTrueDesc; } set { binaryStateTrueDesc = value; OnPropertyChanged("BinaryStateTrueDesc"); } }

        string binaryStateFalseDesc;
        public string BinaryStateFalseDesc { get { return binaryStateFalseDesc; } set { binaryStateFalseDesc = value; OnPropertyChanged("BinaryStateFalseDesc"); } }

        string actualValue = StrLocal.NAStr;
        /// <summary>
        /// ShowValues sets this to the not-available text again whenever the reading is missing or
        /// stale.
        /// </summary>
        public string ActualValue { get { return actualValue; } set { actualValue = value; OnPropertyChanged("ActualValue"); } }

        bool isActValErr;
        /// <summary>
        /// Only the fresh-value branch of ShowValues updates this flag, so it keeps its last value
        /// while the reading is shown as not available.
        /// </summary>
        public bool IsActValErr { get { return isActValErr; } set { isActValErr = value; OnPropertyChanged("IsActValErr"); } }

        string minValue = StrLocal.NAStr;
        public string MinValue { get { return minValue; } set { minValue = value; OnPropertyChanged("MinValue"); } }

        string maxValue = StrLocal.NAStr;
        public string MaxValue { get { return maxValue; } set { maxValue = value; OnPropertyChanged("MaxValue"); } }

        bool isAlarm1;
        public bool IsAlarm1 { get { return isAlarm1; } set { isAlarm1 = value; OnPropertyChanged("IsAlarm1"); } }

        bool isAlarm2;
        public bool IsAlarm2 { get { return isAlarm2; } set { isAlarm2 = value; OnPropertyChanged("IsAlarm2"); } }

        bool isAlarm;
        public bool IsAlarm { get { return isAlarm; } set { isAlarm = value; OnPropertyChanged("IsAlarm"); } }

        bool isDashBoardTile;
        public bool IsDashBoardTile { get { return isDashBoardTile; } set { isDashBoardTile = value; OnPropertyChanged("IsDashBoardTile"); } }

        bool isGraphItemVisible;
        /// <summary>
        /// The setter adds or removes the channel's current configuration number in the device
        /// settings before it stores the flag. It does this on every set, even when the value does
        /// not change.
        /// </summary>
        public bool IsGraphItemVisible
        {
            get { return isGraphItemVisible; }
            set
            {
                if (value)
                    DeviceSettings.AddChannelIsVisibleGraph(ChannelConfiguration.Number);
                else
                    DeviceSettings.RemoveChannelIsVisibleGraph(ChannelConfiguration.Number);
                isGraphItemVisible = value;
                OnPropertyChanged("IsGraphItemVisible");
            }
        }

        /// <summary>
        /// All fields are assigned before SetChannelType and SetBinaryStatesDesc run, because
        /// overrides may read DeviceSettings or ChannelConfiguration.
        /// </summary>
        protected ChannelViewModel(Dispatcher aMainDispatcher, DisplayModel aDisplayModel, GraphViewModel aGraphViewModel,
            DeviceDisplaySettingsModel aDeviceSettings, IChannel channelData, ChannelCurrentMeasuredDataDecoded aChannelCurrentMeasuredData,
            MinMaxTimeMarksChannelModel aMinMaxTimeMarks)
        {
            mainDispatcher = aMainDispatcher;
            DisplayModel = aDisplayModel;
            GraphViewModel = aGraphViewModel;
            DeviceSettings = aDeviceSettings;
            firstChannelConf = channelData;
            ChannelCurrentMeasuredData = aChannelCurrentMeasuredData;
            MinMaxTimeMarks = aMinMaxTimeMarks;
            SetChannelType();
            SetBinaryStatesDesc();
        }

        internal abstract void SetChannelType();

        internal virtual void SetBinaryStatesDesc()
        {
            BinaryStateTrueDesc = "1";
            BinaryStateFalseDesc = "0";
        }

        /// <summary>
        /// The base version only combines the two flags. A subclass that gets the flags from its
        /// data sets IsAlarm1 and IsAlarm2 in its override.
        /// </summary>
        protected virtual void SetIsAlarm()
        {
            IsAlarm = IsAlarm1 || IsAlarm2;
        }

        /// <summary>What a subclass shows beside the value.</summary>
        protected virtual void DependentShowValues()
        {
        }

        /// <summary>The reading now in ChannelCurrentMeasuredData: alarm, texts, chart.</summary>
        internal void NewDisplayData()
        {
            SetIsAlarm();
            ShowValues();
            // The chart gets the Actual value even when ShowValues has just shown it as stale.
            // GraphViewModel turns a null or non-normal value into NaN, which leaves a gap in the
            // line.
            GraphViewModel.NewData(this, ChannelCurrentMeasuredData.ValueTime, ChannelCurrentMeasuredData.Actual);
        }

        internal void ShowValues()
        {
            FloatAndState actual = ChannelCurrentMeasuredData == null ? null : ChannelCurrentMeasuredData.Actual;
            // When shared settings exist, their refresh interval replaces the device's own.
            ushort refresh = DeviceSettings.SharedSettings == null ? DeviceSettings.Refresh : DeviceSettings.SharedSettings.Refresh;
            int staleSeconds = MultiLogger.ChannelViewModel.StaleSeconds(refresh);
            // ValueTime is read only after actual is known to be non-null. For example, with
            // staleSeconds at 30, a value taken 31 seconds ago is shown as not available.
            if (actual == null || (DateTime.Now - ChannelCurrentMeasuredData.ValueTime).TotalSeconds > staleSeconds)
            {
                ActualValue = StrLocal.NAStr;
            }
            else
            {
                // Every state other than Normal counts as an error.
                IsActValErr = actual.State != FloatStateEnum.Normal;
                // The cases are checked in order: an error shows the value's own text, a binary
                // channel shows the ON text for any non-zero value (0.5 included), and any other
                // channel is formatted with the channel's MSBaseChannel decimals, or with 1 when
                // the configuration is not an MSBaseChannel.
                ActualValue = IsActValErr ? actual.ToString()
                    : IsBinar ? (actual.Value != 0 ? BinaryStateTrueDesc : BinaryStateFalseDesc)
                    : actual.Value.ToString(Numerics.GetDecimalsAsString(ChannelConfiguration is MSBaseChannel ? (ChannelConfiguration as MSBaseChannel).Decimals : (byte)1));
            }
            // Min and max are refreshed even when the actual value is stale.
            if (HasMinMaxValues && ChannelCurrentMeasuredData != null)
            {
                // A missing min or max shows the not-set text, which is different from not
                // available.
                MinValue = ChannelCurrentMeasuredData.Min == null ? StrLocal.NotSetStr : ChannelCurrentMeasuredData.Min.ToString();
                MaxValue = ChannelCurrentMeasuredData.Max == null ? StrLocal.NotSetStr : ChannelCurrentMeasuredData.Max.ToString();
            }
            // This runs last, on both the fresh and the stale path.
            DependentShowValues();
        }

        internal void SetGraphItemVisibility(bool isVisible)
        {
            IsGraphItemVisible = isVisible;
        }

        public virtual void Dispose()
        {
            // The series is keyed by this instance. A later NewData call for the same channel
            // would create a new, empty series.
            GraphViewModel.RemoveChannel(this);
        }
    }
}
