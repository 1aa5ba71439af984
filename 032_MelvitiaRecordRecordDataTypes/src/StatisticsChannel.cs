/*
 * Holds summary statistics for recorded channels as read-only records filled by constructors. The
 * abstract base keeps the name and three error flags, and has a protected constructor, so only
 * subclasses create instances. The analog subclass keeps a count with min, max, average, MKT and
 * standard deviation values, and returns them as strings at the channel's precision. The binary
 * subclass keeps off, on and interrupt durations and transition counts, and returns the durations
 * as total-hours clock strings.
 */
using System;

namespace Melvitia.Record.RecordDataTypes
{
	public abstract class StatisticsChannel
    {
        public string Name { get; protected set; }
        public bool IsAnyError { get; protected set; }
        public bool IsOnlyError { get; protected set; }
        public bool IsTimeError { get; protected set; }

        /// <summary>
        /// Sets nothing, so Name stays null and all three flags stay false unless a subclass
        /// constructor assigns them.
        /// </summary>
        protected StatisticsChannel() { }
    }

    public class AnalogStatisticsChannel : StatisticsChannel
    {
        public uint Count { get; protected set; }

        public byte Digits { get; protected set; }

        public double MinValue { get; protected set; }
        public double MaxValue { get; protected set; }
        public double AvgValue { get; protected set; }
        public double MKTValue { get; protected set; }
        public double StdValue { get; protected set; }
        /// <summary>
        /// The format string comes from Digits and is built on every read, so all five text
        /// properties follow the precision stored for the channel.
        /// </summary>
        public string MinValueToString { get { return MinValue.ToString(EvdaVan.ConvertUtils.Numerics.GetDecimalsAsString(Digits)); } }
        public string MaxValueToString { get { return MaxValue.ToString(EvdaVan.ConvertUtils.Numerics.GetDecimalsAsString(Digits)); } }
        public string AvgValueToString { get { return AvgValue.ToString(EvdaVan.ConvertUtils.Numerics.GetDecimalsAsString(Digits)); } }
        /// <summary>
        /// MKT always gets at least two decimals: Digits 0 or 1 is raised to 2, while Digits 3
        /// stays 3.
        /// </summary>
        public string MKTValueToString { get { return MKTValue.ToString(EvdaVan.ConvertUtils.Numerics.GetDecimalsAsString(Digits > 1 ? Digits : (byte)2)); } }
        public string StdValueToString { get { return StdValue.ToString(EvdaVan.ConvertUtils.Numerics.GetDecimalsAsString(Digits)); } }

        public AnalogStatisticsChannel(string name, byte digits, bool isAnyError, bool isOnlyError, bool isTimeError,
            uint count, double min, double max, double avg, double mkt, double std)
        {
            Name = name;
            Digits = digits;
            IsAnyError = isAnyError;
            IsOnlyError = isOnlyError;
            IsTimeError = isTimeError;
            Count = count;
            MinValue = min;
            MaxValue = max;
            AvgValue = avg;
            MKTValue = mkt;
            StdValue = std;
        }
    }


    public class BinaryStatisticsChannel : StatisticsChannel
    {
        public string OffDescription { get; protected set; }
        public string OnDescription { get; protected set; }
        public TimeSpan OffDuring { get; protected set; }
        /// <summary>
        /// Whole days are added to the hours, so totals past a day do not wrap: 1 day 2 h 5 min 9 s
        /// gives "26:05:09". Fractions of a second are dropped.
        /// </summary>
        public string OffDuringToString { get { return String.Format("{0:00}:{1:00}:{2:00}", OffDuring.Days * 24 + OffDuring.Hours, OffDuring.Minutes, OffDuring.Seconds); } }
        public TimeSpan OnDuring { get; protected set; }
        public string OnDuringToString { get { return String.Format("{0:00}:{1:00}:{2:00}", OnDuring.Days * 24 + OnDuring.Hours, OnDuring.Minutes, OnDuring.Seconds); } }
        public TimeSpan InteruptDuring { get; protected set; }
        public string InteruptDuringToString { get { return String.Format("{0:00}:{1:00}:{2:00}", InteruptDuring.Days * 24 + InteruptDuring.Hours, InteruptDuring.Minutes, InteruptDuring.Seconds); } }

        /// <summary>
        /// The counts are ushort, so each count is limited to 0–65535.
        /// </summary>
        public ushort CountChangesToOff { get; protected set; }
        public ushort CountChangesToOn { get; protected set; }
        public ushort CountOfInterupt { get; protected set; }

        public BinaryStatisticsChannel(string name, string offDesc, string onDesc,
            TimeSpan offDuring, TimeSpan onDuring, TimeSpan interuptDuring,
            ushort countChangesToOff, ushort countChangesToOn, ushort countOfInterupt)
        {

            // None of the error flags are assigned here, so a binary channel always reports them
            // as false.
            Name = name;
            OffDescription = offDesc;
            OnDescription = onDesc;
            OffDuring = offDuring;
            OnDuring = onDuring;
            InteruptDuring = interuptDuring;
            CountChangesToOff = countChangesToOff;
            CountChangesToOn = countChangesToOn;
            CountOfInterupt = countOfInterupt;
        }
    }
}
