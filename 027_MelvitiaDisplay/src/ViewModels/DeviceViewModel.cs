/*
 * Base of the new-generation device displays (ULogger, SgxSensor). The constructor makes the
 * device's decoded-data object, lets the subclass initialise itself and builds its channel view
 * models (Load); ReDraw rebuilds them after a configuration change. Each reading comes in through
 * NewDisplayData with the device's configuration and its current-measured-data response.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels.Graphs;
using Melvitia.VisionDataModel;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Threading;

namespace Melvitia.Display.ViewModels
{
    public abstract class DeviceViewModel : ViewModelBase, IDisposable
    {
        protected Dispatcher mainDispatcher;

        public DisplayModel DisplayModel { get; private set; }
        public GraphViewModel GraphViewModel { get; private set; }
        public DeviceDisplaySettingsModel DeviceSettings { get; private set; }

        /// <summary>Licence data of the device's family.</summary>
        public abstract CommonData VisionDeviceData { get; }

        public Configuration.Types.Configuration Configuration
        {
            get { return DeviceSettings.Configuration; }
            set
            {
                DeviceSettings.Configuration = value;
                OnPropertyChanged("Configuration");
            }
        }

        public DeviceCurrentMeasuredDataDecoded DeviceCurrentMeasuredData { get; protected set; }

        public MinMaxTimeMarksDeviceModel MinMaxTimeDeviceMarks { get; protected set; }

        /// <summary>Set by the owner; the device's min/max erase requests leave through it.</summary>
        internal EventHandler<EraseMinMaxValuesEventArgs> EraseMinMaxValuesDelegate;

        public ICommand ResetMinMaxValuesCommand { get; protected set; }

        bool isAlarm;
        public bool IsAlarm
        {
            get { return isAlarm; }
            set
            {
                if (isAlarm == value)
                    return;
                isAlarm = value;
                OnPropertyChanged("IsAlarm");
            }
        }

        public virtual bool IsVisbleDeactivate { get { return false; } }
        public virtual bool IsVisbleMute { get { return false; } }
        public virtual bool IsMinMaxValues { get { return true; } }

        protected DeviceViewModel(Dispatcher aMainDispatcher, DisplayModel aDisplayModel, GraphViewModel aGraphViewModel, DeviceDisplaySettingsModel deviceSettings)
        {
            mainDispatcher = aMainDispatcher;
            DisplayModel = aDisplayModel;
            GraphViewModel = aGraphViewModel;
            DeviceSettings = deviceSettings;
            SetDeviceCurrentMeasuredData();
            Initialization();
            Load();
        }

        protected abstract void SetDeviceCurrentMeasuredData();
        protected abstract void Initialization();
        protected abstract void Load();
        protected abstract void Clear();

        public abstract List<ChannelViewModel> GetChannels();

        public abstract void NewDisplayData(Configuration.Types.Configuration configuration, IReadCurrentMeasuredResponseData currentMeasuredData, DateTime valuePCTime);

        internal abstract void SetDashBoardTiles();
        internal abstract void SetDashBoardLines();
        internal abstract void SetDashBoardGraphs();
        internal abstract void Refresh();

        /// <summary>Rebuilds the channel view models from the current configuration.</summary>
        internal void ReDraw()
        {
            Clear();
            Load();
            OnPropertyChanged("IsVisbleDeactivate");
            OnPropertyChanged("IsVisbleMute");
        }

        public abstract void Dispose();
    }
}
