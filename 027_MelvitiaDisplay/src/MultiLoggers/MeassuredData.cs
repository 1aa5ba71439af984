/*
 * Decodes one fixed 213-byte measurement record from a multi-channel logger. It produces header
 * bytes, a device timestamp, two 16-bit alarm masks, sixteen actual/min/max channel triples, and a
 * trailing value with aux bytes. The constructor checks the length, then slices the buffer at
 * fixed offsets. It hands the time bytes to SetTime and the 192 channel bytes to SetChannelValues,
 * and each of those checks its own length again before decoding. ChannelValue splits each 12-byte
 * channel slice into three 4-byte FloatAndState values.
 */
using Melvitia.Display.Resources;
using Melvitia.Types;
using EvdaVan.ConvertUtils;
using System;
using System.Linq;

namespace Melvitia.Display.MultiLoggers
{
    public class MeassuredData
    {
        private DateTime time;

        public byte BateryVoltage { get; set; }

        public byte ConfNumber { get; set; }

        public ushort DeviceState { get; set; }

        public byte MemoryState { get; set; }

        public byte TimeZone { get; set; }

        public DateTime Time { get { return time; } }

        /// <summary>
        /// Needs exactly the 4 time bytes, which the conversion reads from index 0; any other
        /// length throws before the stored time changes.
        /// </summary>
        public void SetTime(byte[] timeInArray)
        {

            if (timeInArray == null)
                throw new ArgumentNullException(StrLocal.ExcMessage1);

            if (timeInArray.Length != 4)
                throw new ArgumentOutOfRangeException(StrLocal.ExcMessage1, StrLocal.ExcMessage2);

            this.time = EvdaVan.ConvertUtils.DateTimeUtils.BytesToDateTime(timeInArray, 0);
        }

        public ushort Alarm1 { get; set; }
        public ushort Alarm2 { get; set; }

        /// <summary>
        /// Tests bit channelIndex of the Alarm1 mask and accepts only 0 to 15; for example, Alarm1
        /// = 5 and channel 2 gives 5 &amp; 4 = 4, so the result is true.
        /// </summary>
        public bool IsAlarm1(int channelIndex)
        {
            if (!(channelIndex > -1 && channelIndex < 16))
                throw new ArgumentOutOfRangeException(StrLocal.ExcMessage3, StrLocal.ExcMessage4);

            return (Alarm1 & (1 << channelIndex)) > 0 ? true : false;
        }

        public bool IsAlarm2(int channelIndex)
        {
            if (!(channelIndex > -1 && channelIndex < 16))
                throw new ArgumentOutOfRangeException(StrLocal.ExcMessage3, StrLocal.ExcMessage4);

            return (Alarm2 & (1 << channelIndex)) > 0 ? true : false;
        }

        /// <summary>
        /// Always has 16 slots, which stay null until SetChannelValues fills them; the getter hands
        /// out this same array.
        /// </summary>
        private ChannelValue[] channelValues = new ChannelValue[16];
        public ChannelValue[] ChannelValues { get { return channelValues; } }

        public void SetChannelValues(byte[] valuesInArray)
        {
            if (valuesInArray == null)
                throw new ArgumentNullException(StrLocal.ExcMessage5);

            if (valuesInArray.Length != 12 * 16)
                throw new ArgumentOutOfRangeException(StrLocal.ExcMessage5, StrLocal.ExcMessage6);

            // Channel i takes bytes 12*i to 12*i+11 of the slice; channel 3, for example, reads
            // slice bytes 36 to 47, which are record bytes 50 to 61.
            for (int i = 0; i < 16; i++)
            {
                channelValues[i] = new ChannelValue(valuesInArray.Skip(12 * i).Take(12).ToArray());
            }
        }

        public FloatAndState ValueTS { get; set; }

        public byte Aux0 { get; set; }
        public byte Aux1 { get; set; }
        public byte SetupAct { get; set; }

        /// <summary>
        /// Record layout: 0 battery, 1 configuration number, 2-3 device state, 4 memory state, 5
        /// time zone, 6-9 time, 10-11 and 12-13 alarm masks, 14-205 channels (16 × 12 = 192),
        /// 206-209 ValueTS, 210 and 211 aux, 212 setup. The 16-bit fields go through BitConverter,
        /// so they follow the machine's byte order.
        /// </summary>
        public MeassuredData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(StrLocal.ExcMessage7);

            if (data.Length != 213)
                throw new ArgumentOutOfRangeException(StrLocal.ExcMessage7, StrLocal.ExcMessage8);

            BateryVoltage = data[0];
            ConfNumber = data[1];
            DeviceState = BitConverter.ToUInt16(data, 2);
            MemoryState = data[4];
            TimeZone = data[5];
            SetTime(data.Skip(6).Take(4).ToArray());
            Alarm1 = BitConverter.ToUInt16(data, 10);
            Alarm2 = BitConverter.ToUInt16(data, 12);
            SetChannelValues(data.Skip(14).Take(192).ToArray());
            ValueTS = new FloatAndState(data, 206);
            Aux0 = data[210];
            Aux1 = data[211];
            SetupAct = data[212];
        }
    }

    public class ChannelValue
    {

        public FloatAndState Actual { get; set; }
        public FloatAndState Min { get; set; }
        public FloatAndState Max { get; set; }

        /// <summary>
        /// The three values sit at offsets 0, 4 and 8, 4 bytes each; any length other than 12
        /// throws.
        /// </summary>
        public ChannelValue(byte[] channelInArray)
        {
            if (channelInArray == null)
                throw new ArgumentNullException(StrLocal.ExcMessage9);

            if (channelInArray.Length != 12)
                throw new ArgumentOutOfRangeException(StrLocal.ExcMessage9, StrLocal.ExcMessage10);

            Actual = new FloatAndState(channelInArray, 0);
            Min = new FloatAndState(channelInArray, 4);
            Max = new FloatAndState(channelInArray, 8);
        }
    }
}
