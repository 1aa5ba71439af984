using System;
using Melvitia.GUICompoment.MVVMCommon;
using DeviceDateTimeTimer = EvdaVan.ConvertUtils.DeviceDateTimeTimer;
using DeviceDateTimeTimerArgs = EvdaVan.ConvertUtils.DeviceDateTimeTimer.DeviceDateTimeTimerArgs;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.GeneralViewModels
{
    /// <summary>
    /// Date and time page: the device clock ticking on from its last reading, set from the PC clock.
    /// </summary>
    public class GeneralDateTimeViewModel : MultiLoggerConfCommonVM, IDisposable
    {
        private DeviceDateTimeTimer timer;
        private DateTime deviceDateTime;

        public DateTime DeviceDateTime
        {
            get { return deviceDateTime; }
            private set { deviceDateTime = value; OnPropertyChanged(nameof(DeviceDateTime)); }
        }

        public RelayCommand SetDateTimeFromSystemCommand { get; private set; }

        public GeneralDateTimeViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            deviceDateTime = DataML.TimeClock;
            timer = new DeviceDateTimeTimer(DataML.TimeClock, DataML.RelatedSystemTimeClock);
            timer.NewTimeEvent += new DeviceDateTimeTimer.DeviceDateTimeTimerEventHandler(timer_NewTimeEvent);
            timer.Start();

            SetDateTimeFromSystemCommand = new RelayCommand(o =>
            {
                DataML.FuncIsEditMode(delegate
                {
                    DateTime systemTime = DateTime.Now;
                    DataML.SetTime(systemTime, systemTime, true);
                    timer.ActualizeLastTimeReaded(DataML.TimeClock, DataML.RelatedSystemTimeClock);
                    DeviceDateTime = systemTime;
                }, delegate { });
            });
        }

        private void timer_NewTimeEvent(object sender, DeviceDateTimeTimerArgs e)
        {
            DeviceDateTime = e.Time;
        }

        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
            }
        }
    }
}
