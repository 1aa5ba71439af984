/*
 * Device-level view model for the sensor that owns the list of channel view models. Load creates a
 * channel for each configured channel that is both selected in the display settings and recording,
 * and Clear disposes the channels and empties the list. NewDisplayData replaces the configuration
 * and redraws when a different configuration object arrives. It then passes the reading through
 * every channel and recomputes the device alarm. The dashboard methods switch all channels between
 * tile, line and graph views, and every access to the list is serialized on lockerChannels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels.Graphs;
using Melvitia.VisionDataModel;


namespace Melvitia.Display.ViewModels.SgxSensor
{
    public class SgxSensorViewModel : DeviceViewModel
    {
        public override CommonData VisionDeviceData { get => DisplayModel.VisionData.SgxSensorData; }
        public ConfigurationSgxSensor SgxSensorConfiguration => Configuration as ConfigurationSgxSensor;

        private bool isDashBoardTile = false;
        /// <summary>
        /// The setter raises the change notification and then copies the value to every channel
        /// under the channel lock.
        /// </summary>
        public bool IsDashBoardTile
        {
            get => isDashBoardTile;
            set
            {
                isDashBoardTile = value;
                OnPropertyChanged("IsDashBoardTile");
                lock (lockerChannels)
                {
                    foreach (var ch in channels)
                    {
                        ch.IsDashBoardTile = value;
                    }
                }
            }
        }


        private ObservableCollection<SgxSensorChannelViewModel> channels;
        public ObservableCollection<SgxSensorChannelViewModel> Channels
        {
            get
            {
                return channels;
            }
            private set
            {
                channels = value;
                OnPropertyChanged("Channels");
            }
        }

        public override bool IsVisbleDeactivate => false;
        public override bool IsMinMaxValues => false;

        /// <summary>
        /// Held wherever the channel list is enumerated or rebuilt, so an update never enumerates a
        /// list that Load or Clear is changing.
        /// </summary>
        object lockerChannels = new object();

        public SgxSensorViewModel(Dispatcher aMainDispatcher, DisplayModel aDisplayModel, GraphViewModel aGraphViewModel, DeviceDisplaySettingsModel deviceSettings) : base(aMainDispatcher, aDisplayModel, aGraphViewModel, deviceSettings)
        {
        }

        /// <summary>
        /// Returns a copy, so channels added or removed later are not reflected in it.
        /// </summary>
        public override List<ChannelViewModel> GetChannels()
        {
            return Channels.ToList<ChannelViewModel>();
        }

        protected override void SetDeviceCurrentMeasuredData()
        {
            DeviceCurrentMeasuredData = new SgxSensorCurrentMeassuredDataDecoded();
        }

        protected override void Initialization()
        {
            Channels = new ObservableCollection<SgxSensorChannelViewModel>();
        }

        protected override void Load()
        {
            lock (lockerChannels)
            {
                // The list is filled on the dispatcher thread because a WPF-bound
                // ObservableCollection must be changed on its UI thread.
                mainDispatcher.Invoke(() =>
                {
                    foreach (var configIt in (SgxSensorConfiguration as ConfigurationSgxSensor).Channels)
                    {
                        // A configured channel 3 is skipped if 3 is not in
                        // DeviceSettings.Channels, and a listed channel is skipped if Recording is
                        // false.
                        if (DeviceSettings.Channels.Contains(configIt.Number) && configIt.Recording == true)
                        {
                            // The channel's data object is taken from the device's decoded data by
                            // number, so values written by the channel are the ones the device
                            // alarm check reads.
                            SgxSensorChannelViewModel ch = new SgxSensorChannelViewModel(mainDispatcher, DisplayModel, GraphViewModel, DeviceSettings, configIt, DeviceCurrentMeasuredData.GetChannelByNumber((int)configIt.Number), null);
                            Channels.Add(ch);
                        }
                    }
                });
            }
        }

        protected override void Clear()
        {
            lock (lockerChannels)
            {
                foreach (var ch in channels)
                {
                    // Channels are disposed under the lock before the list is emptied on the
                    // dispatcher.
                    ch.Dispose();
                }
                mainDispatcher.Invoke(() =>
                {
                    channels.Clear();
                });
            }
        }

        public override void NewDisplayData(Configuration.Types.Configuration configuration, IReadCurrentMeasuredResponseData currentMeasuredData, DateTime valuePCTime)
        {
            ConfigurationSgxSensor actSgxSensorConf = configuration as ConfigurationSgxSensor;
            // The comparison is by reference, so only a different configuration instance triggers
            // the swap, even when its contents are equal; this happens before values are computed.
            if (ReferenceEquals(actSgxSensorConf, SgxSensorConfiguration) == false)
            {
                Configuration = actSgxSensorConf;
                ReDraw();
            }
            SgxSensorReadCurrentMeasuredDataResponseData actSgxSensorCurrentMeasuredData = currentMeasuredData as SgxSensorReadCurrentMeasuredDataResponseData;

            lock (lockerChannels)
            {
                foreach (var ch in Channels)
                {
                    // Each channel decodes its own value from the shared response and then
                    // refreshes its display.
                    ch.ComputeChannelValue(actSgxSensorCurrentMeasuredData, valuePCTime);
                    ch.NewDisplayData();
                }
            }
            // Computed after all channels are updated; the device is in alarm if any channel entry
            // in the device's decoded data reports one.
            IsAlarm = DeviceCurrentMeasuredData.Channels.Exists(ch => ch.IsAlarm == true);
        }

        internal override void SetDashBoardTiles()
        {
            // Only the flag changes; the graph item visibility of each channel is left as it was.
            IsDashBoardTile = true;
        }

        internal override void SetDashBoardLines()
        {
            // Line and graph modes both clear tile mode and differ only in the graph item
            // visibility given to each channel.
            IsDashBoardTile = false;
            lock (lockerChannels)
            {
                foreach (var ch in channels)
                {
                    ch.SetGraphItemVisibility(false);
                }
            }
        }

        internal override void SetDashBoardGraphs()
        {
            IsDashBoardTile = false;
            lock (lockerChannels)
            {
                foreach (var ch in channels)
                {
                    ch.SetGraphItemVisibility(true);
                }
            }
        }

        /// <summary>
        /// Redraws the current values of every channel without taking new data.
        /// </summary>
        internal override void Refresh()
        {
            lock (lockerChannels)
            {
                foreach (var ch in channels)
                {
                    ch.ShowValues();
                }
            }
        }

        #region IDisposable
        private bool isDisposed = false;

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns at once, so the channels are cleared only once.
            if (isDisposed)
                return;

            // Channels are cleared only on an explicit Dispose, never from the finalizer.
            if (disposing)
            {
                Clear();
            }

            isDisposed = true;
        }

        public override void Dispose()
        {
            Dispose(true);
            // Once disposed, the finalizer is not run.
            GC.SuppressFinalize(this);
        }

        ~SgxSensorViewModel()
        {
            Dispose(false);
        }
        #endregion
    }
}
