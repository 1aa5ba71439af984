using System;
using System.Collections.Generic;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Dekódovaný záznam: přístroje, jejich kanály a vzorky kanálů
    /// </summary>
    public class RecordData
    {
        public List<Device> Devices { get; private set; }

        public List<Channel> Channels { get; private set; }

        public List<Sample> Samples { get; private set; }

        // Nejmenší a největší čas vzorku; před dekódováním MaxValue a MinValue
        public DateTime MinDateTime { get; set; }

        public DateTime MaxDateTime { get; set; }

        // Informace o přístroji z bloku Info (jen Multilogger)
        public DeviceInfo DeviceInfo { get; set; }

        public RecordData()
        {
            Devices = new List<Device>();
            Channels = new List<Channel>();
            Samples = new List<Sample>();
            Clear();
        }

        public void Clear()
        {
            Devices.Clear();
            Channels.Clear();
            Samples.Clear();
            MinDateTime = DateTime.MaxValue;
            MaxDateTime = DateTime.MinValue;
            DeviceInfo = null;
        }
    }
}
