/*
 * Sample model of decoded records. The abstract Sample carries the channel id, the time, the
 * interrupt flag and two alarm states. Each concrete subclass fixes its DataType and adds its own
 * value. Analog and binary samples derive through SampleWithAlarms, and an averaged analog sample
 * adds a minimum and a maximum. An interrupt sample adds its cause, a localized cause text and the
 * time recording resumed.
 */
using System;
using Melvitia.RecordCodecs.Common;
using Melvitia.Types;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Vzorek kanálu záznamu
    /// </summary>
    public abstract class Sample : ISample
    {
        public int ChannelId { get; set; }

        /// <summary>
        /// Interrupt marks a sample taken at an interruption; the chart controller plots such a
        /// sample as NaN, a gap, whatever its value.
        /// </summary>
        public bool Interrupt { get; set; }

        public DateTime DateTime { get; set; }

        /// <summary>
        /// Each subclass fixes its kind: AnalogSample reports Analog (inherited by
        /// AnalogAverageSample), BinarySample reports Binary and InterruptSample reports Alarm.
        /// </summary>
        public abstract DataTypeEnum DataType { get; }

        // Vzorek nese stavy 1. a 2. alarmu svého kanálu
        public bool HasAlarms { get { return this is SampleWithAlarms || this is IInterruptAndTwoAlarmsSample; } }

        /// <summary>
        /// Virtual so a subclass can back the alarm flags differently; the chart controller treats
        /// a sample as in alarm when either flag is set.
        /// </summary>
        public virtual bool Alarm1State { get; set; }

        public virtual bool Alarm2State { get; set; }
    }

    public class AnalogSample : SampleWithAlarms
    {
        /// <summary>
        /// The chart uses Value.Value only while Value.State is Normal; any other state is drawn as
        /// a gap.
        /// </summary>
        public FloatAndState Value { get; set; }

        public override DataTypeEnum DataType { get { return DataTypeEnum.Analog; } }
    }

    public class AnalogAverageSample : AnalogSample
    {
        public FloatAndState ValueMin { get; set; }

        public FloatAndState ValueMax { get; set; }
    }

    public class BinarySample : SampleWithAlarms
    {
        public bool State { get; set; }

        public override DataTypeEnum DataType { get { return DataTypeEnum.Binary; } }
    }

    /// <summary>
    /// Příčina přerušení záznamu
    /// </summary>
    public enum InterruptCause
    {
        /// <summary>
        /// The members have no explicit values, so they are numbered 0 to 9 in this order;
        /// inserting or reordering one changes the number each later cause stands for.
        /// </summary>
        Binary,
        Configuration,
        Magnet,
        ExternalSignal,
        Communication,
        LowBattery,
        DeviceTurnOff,
        CounterOverflow,
        AlarmEnd,
        FullMemory
    }

    /// <summary>
    /// Přerušení záznamu: DateTime je jeho začátek, DateTimeAfter čas, kdy záznam znovu běží
    /// </summary>
    public class InterruptSample : Sample
    {
        public InterruptCause Cause { get; set; }

        /// <summary>
        /// Each of the ten named causes maps to its own localized text; any other value, such as an
        /// out-of-range number cast to InterruptCause, gets the unknown-cause text.
        /// </summary>
        public string CauseText
        {
            get
            {
                switch (Cause)
                {
                    case InterruptCause.Binary: return Resources.StrLocal.FixInterruptCauseBinary;
                    case InterruptCause.Configuration: return Resources.StrLocal.FixInterruptCauseConfiguration;
                    case InterruptCause.Magnet: return Resources.StrLocal.FixInterruptCauseMagnet;
                    case InterruptCause.ExternalSignal: return Resources.StrLocal.FixInterruptCauseExternalSignal;
                    case InterruptCause.Communication: return Resources.StrLocal.FixInterruptCauseCommunication;
                    case InterruptCause.LowBattery: return Resources.StrLocal.FixInterruptCauseLowBattery;
                    case InterruptCause.DeviceTurnOff: return Resources.StrLocal.FixInterruptCauseDeviceTurnOff;
                    case InterruptCause.CounterOverflow: return Resources.StrLocal.FixInterruptCauseCounterOverflow;
                    case InterruptCause.AlarmEnd: return Resources.StrLocal.FixInterruptCauseAlarmEnd;
                    case InterruptCause.FullMemory: return Resources.StrLocal.FixInterruptCauseFullMemory;
                    default: return Resources.StrLocal.FixInterruptCauseUnknown;
                }
            }
        }

        public DateTime DateTimeAfter { get; set; }

        public override DataTypeEnum DataType { get { return DataTypeEnum.Alarm; } }
    }
}
