using System;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;
using Melvitia.GUICompoment.MVVMCommon;
using DeviceDateTimeTimer = EvdaVan.ConvertUtils.DeviceDateTimeTimer;
using DeviceDateTimeTimerArgs = EvdaVan.ConvertUtils.DeviceDateTimeTimer.DeviceDateTimeTimerArgs;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels
{
    /// <summary>
    /// Date and time page: the device clock ticking on from its last reading, set from the PC clock.
    /// </summary>
    public class GeneralDateTimeViewModel : ULoggerConfCommonVM, IDisposable
    {
        private DeviceDateTimeTimer timer;
        private DateTime deviceDateTime;

        public DateTime DeviceDateTime
        {
            get { return deviceDateTime; }
            private set { deviceDateTime = value; OnPropertyChanged(nameof(DeviceDateTime)); }
        }

        public RelayCommand SetDateTimeFromSystemCommand { get; private set; }

        public GeneralDateTimeViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            deviceDateTime = DataUL.TimeClock;
            timer = new DeviceDateTimeTimer(DataUL.TimeClock, DataUL.RelatedSystemTimeClock);
            timer.NewTimeEvent += new DeviceDateTimeTimer.DeviceDateTimeTimerEventHandler(timer_NewTimeEvent);
            timer.Start();

            SetDateTimeFromSystemCommand = new RelayCommand(o =>
            {
                DataUL.FuncIsEditMode(delegate
                {
                    DateTime systemTime = DateTime.Now;
                    DataUL.SetTime(systemTime, systemTime, true);
                    timer.ActualizeLastTimeReaded(DataUL.TimeClock, DataUL.RelatedSystemTimeClock);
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
