/*
 * Holds the decoded current readings of a device, channel by channel. Each channel records its
 * number, reading time, actual, min and max values, and an alarm flag that each subclass defines.
 * The two-alarm base derives that flag from two separate flags. A device keeps its channels in a
 * list looked up by channel number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melvitia.Types;

namespace Melvitia.CommService.Common.OperationThreads
{
    #region DeviceCurrentMeasuredDataDecoded
    public class DeviceCurrentMeasuredDataDecoded
    {
        public List<ChannelCurrentMeasuredDataDecoded> Channels { get; private set; }

        /// <summary>
        /// Linear search that returns the first channel with that number, or null if there is none;
        /// with duplicate numbers, later entries are never found.
        /// </summary>
        public ChannelCurrentMeasuredDataDecoded GetChannelByNumber(int number)
        {
            return Channels.
                FirstOrDefault(ch => ch.Number == number);
        }

        public DeviceCurrentMeasuredDataDecoded()
        {
            Channels = new List<ChannelCurrentMeasuredDataDecoded>();
        }
    }

    public abstract class ChannelCurrentMeasuredDataDecoded
    {
        public abstract bool IsAlarm { get; set; }
        
        /// <summary>
        /// Channel Number
        /// </summary>
        public int Number { get; private set; }
        public DateTime ValueTime { get; set; }
        public DateTime ValuePCTime { get; set; }
        public FloatAndState Actual { get; set; }
        public FloatAndState Min { get; set; }
        public FloatAndState Max { get; set; }
        public bool IsOldValue { get; set; }
        /// <summary>
        /// Leaves Number at 0 and all values unset; Number can only be set through the other
        /// constructors.
        /// </summary>
        public ChannelCurrentMeasuredDataDecoded()
        {
        }
        /// <summary>
        /// Only the number is known here; Actual, Min and Max stay unset until they are filled in.
        /// </summary>
        public ChannelCurrentMeasuredDataDecoded(int aNumber)
        {
            Number = aNumber;
            ValueTime = DateTime.MinValue;
            IsOldValue = false;
        }

        /// <summary>
        /// No constructor sets ValuePCTime, so it keeps its default.
        /// </summary>
        public ChannelCurrentMeasuredDataDecoded(int aNumber, DateTime aValueDateTime, FloatAndState aActualValue,
            FloatAndState aMin, FloatAndState aMax)
        {
            Number = aNumber;
            ValueTime = aValueDateTime;
            Actual = aActualValue;
            Min = aMin;
            Max = aMax;
            IsOldValue = false;
        }

    }

    /// <summary>
    /// A channel with two alarm limits (SgxSensor, ULogger): it is in alarm while either is.
    /// </summary>
    public abstract class TwoAlarmsChannelCurrentMeasuredDataDecoded : ChannelCurrentMeasuredDataDecoded
    {
        public bool Alarm1 { get; set; }
        public bool Alarm2 { get; set; }

        /// <summary>Either alarm; it follows Alarm1 and Alarm2, so setting it changes nothing.</summary>
        public override bool IsAlarm
        {
            get { return Alarm1 || Alarm2; }
            set { }
        }

        protected TwoAlarmsChannelCurrentMeasuredDataDecoded(int aNumber) : base(aNumber)
        {
        }
    }
    #endregion
}
