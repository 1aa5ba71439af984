using System;
using System.Threading;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    /// <summary>What the device wizard does</summary>
    public enum DeviceDetailStateEnum
    {
        New,
        Edit,
        NewInGroup
    }

    /// <summary>Where the wizard puts a new device</summary>
    public enum DeviceToGroupEnum
    {
        None,
        Select,
        New
    }

    /// <summary>
    /// The device's clock between two readings: the last time read from the device goes on with the PC's clock, once a second.
    /// </summary>
    public class DeviceDateTimeTimer : IDisposable
    {
        public class DeviceDateTimeTimerArgs : EventArgs
        {
            public DeviceDateTimeTimerArgs(DateTime time)
            {
                this.Time = time;
            }

            public DateTime Time { get; private set; }
        }

        public delegate void DeviceDateTimeTimerEventHandler(object sender, DeviceDateTimeTimerArgs e);

        public event DeviceDateTimeTimerEventHandler NewTimeEvent;

        private DateTime lastTimeReaded;
        private DateTime timeOfLastReading;
        private Timer timer;
        private readonly object locker = new object();

        public DeviceDateTimeTimer(DateTime lastTimeReaded, DateTime timeOfLastReading)
        {
            ActualizeLastTimeReaded(lastTimeReaded, timeOfLastReading);
        }

        public void Start()
        {
            timer = new Timer(o =>
            {
                DeviceDateTimeTimerEventHandler handler = NewTimeEvent;
                DateTime now;
                lock (locker)
                {
                    now = lastTimeReaded + (DateTime.Now - timeOfLastReading);
                }
                if (handler != null)
                    handler(this, new DeviceDateTimeTimerArgs(now));
            }, null, 0, 1000);
        }

        public void ActualizeLastTimeReaded(DateTime lastTimeReaded, DateTime timeOfLastReading)
        {
            lock (locker)
            {
                this.lastTimeReaded = lastTimeReaded;
                this.timeOfLastReading = timeOfLastReading;
            }
        }

        public void Dispose()
        {
            if (timer != null)
                timer.Dispose();
            timer = null;
        }
    }
}
