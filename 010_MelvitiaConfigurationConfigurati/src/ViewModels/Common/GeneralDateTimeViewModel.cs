/*
 * Shows the device clock as a live value. A DeviceDateTimeTimer is started from the
 * configuration's last clock reading, and each NewTimeEvent it raises updates DeviceDateTime. A
 * command writes the PC time into the configuration and re-bases the timer. Dispose releases the
 * timer.
 */
using System;
using Melvitia.GUICompoment.MVVMCommon;
using DeviceDateTimeTimer = EvdaVan.ConvertUtils.DeviceDateTimeTimer;
using DeviceDateTimeTimerArgs = EvdaVan.ConvertUtils.DeviceDateTimeTimer.DeviceDateTimeTimerArgs;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Common
{
    /// <summary>
    /// Date and time page (Multilogger, ULogger): the device clock ticking on from its last reading, set from the PC clock.
    /// </summary>
    public class GeneralDateTimeViewModel : ConfCommonVM, IDisposable
    {
        private DeviceDateTimeTimer timer;
        private DateTime deviceDateTime;

        public DateTime DeviceDateTime
        {
            get { return deviceDateTime; }
            private set { deviceDateTime = value; OnPropertyChanged(nameof(DeviceDateTime)); }
        }

        public RelayCommand SetDateTimeFromSystemCommand { get; private set; }

        public GeneralDateTimeViewModel(ConfMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            deviceDateTime = Data.TimeClock;
            // The timer gets both the device time and the related PC time that were stored with
            // the reading.
            timer = new DeviceDateTimeTimer(Data.TimeClock, Data.RelatedSystemTimeClock);
            timer.NewTimeEvent += new DeviceDateTimeTimer.DeviceDateTimeTimerEventHandler(timer_NewTimeEvent);
            timer.Start();

            SetDateTimeFromSystemCommand = new RelayCommand(o =>
            {
                // This runs only when the edit-mode check allows it. The empty no-branch leaves
                // the clock alone when editing is refused.
                Data.FuncIsEditMode(delegate
                {
                    DateTime systemTime = DateTime.Now;
                    Data.SetTime(systemTime, systemTime, true);
                    // This re-bases the timer on the new clock values. Without it, the next tick
                    // would count from the old reading and overwrite the time just set.
                    timer.ActualizeLastTimeReaded(Data.TimeClock, Data.RelatedSystemTimeClock);
                    // The time is set directly so the page shows it at once instead of waiting for
                    // the next tick.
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
