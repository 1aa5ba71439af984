/*
 * Abstract SampleNewSeries subtype that gives both alarm state overrides auto-property storage.
 */
using System;

namespace Melvitia.RecordCodecs {

    public abstract class SampleWithAlarms : SampleNewSeries {
        public override Boolean Alarm1State { get; set; }
        public override Boolean Alarm2State { get; set; }
    }
}
