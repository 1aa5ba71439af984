using System;
using System.Threading;

namespace EvdaVan.ConvertUtils
{
    /// <summary>
    /// Runs a device's clock on from its last reading: every second NewTimeEvent gives the device
    /// time read then plus the PC time passed since.
    /// </summary>
    public class DeviceDateTimeTimer : IDisposable
    {
        public class DeviceDateTimeTimerArgs : EventArgs
        {
            public DateTime Time { get; private set; }

            public DeviceDateTimeTimerArgs(DateTime time)
            {
                Time = time;
            }
        }

        public delegate void DeviceDateTimeTimerEventHandler(object sender, DeviceDateTimeTimerArgs e);

        public event DeviceDateTimeTimerEventHandler NewTimeEvent;

        private readonly object oLock = new object();
        private DateTime lastTimeReaded;
        private DateTime timeOfLastReading;
        private Timer timer;

        /// <param name="lastTimeReaded">The time read from the device.</param>
        /// <param name="timeOfLastReading">The PC time when it was read.</param>
        public DeviceDateTimeTimer(DateTime lastTimeReaded, DateTime timeOfLastReading)
        {
            ActualizeLastTimeReaded(lastTimeReaded, timeOfLastReading);
        }

        public void ActualizeLastTimeReaded(DateTime lastTimeReaded, DateTime timeOfLastReading)
        {
            lock (oLock)
            {
                this.lastTimeReaded = lastTimeReaded;
                this.timeOfLastReading = timeOfLastReading;
            }
        }

        public void Start()
        {
            timer = new Timer(Tick, null, 0, 1000);
        }

        private void Tick(object state)
        {
            DateTime time;
            lock (oLock)
            {
                time = lastTimeReaded + (DateTime.Now - timeOfLastReading);
            }
            NewTimeEvent?.Invoke(this, new DeviceDateTimeTimerArgs(time));
        }

        public void Dispose()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
