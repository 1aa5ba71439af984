using System;

namespace Melvitia.RecordCodecs {

    public class SampleWithAlarms : Sample {
        public Boolean Alarm1State { get; set; }
        public Boolean Alarm2State { get; set; }
    }
}
