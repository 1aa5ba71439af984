/*
 * Decodes a fixed 213-byte measurement record from a multi-channel logger into typed properties.
 * The constructor checks the length and slices the array at fixed offsets. It hands the timestamp
 * bytes to SetTime and the channel block to SetChannelValues, and copies single bytes or 16-bit
 * words straight into properties. ChannelValue splits each 12-byte channel slice into three
 * FloatAndState readings. The alarm words are read bit by bit, where bit n belongs to channel n.
 */
using System;
using System.Linq;
using EvdaVan.ConvertUtils;
using Melvitia.Types;

namespace Melvitia.Display.MultiLoggers
{
    public class MeassuredData
    {
        public byte BateryVoltage { get; set; }

        public byte ConfNumber { get; set; }

        public ushort DeviceState { get; set; }

        public byte MemoryState { get; set; }

        public byte TimeZone { get; set; }

        private DateTime time;
        public DateTime Time { get { return time; } }
        /// <summary>
        /// Accepts exactly four bytes and converts them with DateTimeUtils.BytesToDateTime from
        /// offset 0; the constructor passes bytes 6..9 of the record.
        /// </summary>
        public void SetTime(byte[] timeInArray)
        {
            if (timeInArray == null) throw new ArgumentNullException("timeInArray");
            if (timeInArray.Length != 4) throw new ArgumentOutOfRangeException("timeInArray", "timeInArray must be 4 byte length.");
            time = DateTimeUtils.BytesToDateTime(timeInArray, 0);
        }

        public ushort Alarm1 { get; set; }
        public ushort Alarm2 { get; set; }
        /// <summary>
        /// Tests bit channelIndex of Alarm1. For example, Alarm1 = 0x0009 has bits 0 and 3 set, so
        /// channels 0 and 3 return true and all others false. Indexes outside 0..15 throw.
        /// </summary>
        public bool IsAlarm1(int channelIndex)
        {
            if (-1 >= channelIndex || channelIndex >= 16) throw new ArgumentOutOfRangeException("channelIndex", "channelIndex must be 0..15");
            return (Alarm1 & (1 << channelIndex)) != 0;
        }
        public bool IsAlarm2(int channelIndex)
        {
            if (-1 >= channelIndex || channelIndex >= 16) throw new ArgumentOutOfRangeException("channelIndex", "channelIndex must be 0..15");
            return (Alarm2 & (1 << channelIndex)) != 0;
        }

        /// <summary>
        /// Always 16 slots, returned by reference from ChannelValues; SetChannelValues overwrites
        /// the slots rather than replacing the array, so a holder of the array sees the new values.
        /// </summary>
        private ChannelValue[] channelValues = new ChannelValue[16];
        public ChannelValue[] ChannelValues { get { return channelValues; } }
        public void SetChannelValues(byte[] valuesInArray)
        {
            if (valuesInArray == null) throw new ArgumentNullException("valuesInArray");
            if (valuesInArray.Length != 16 * 12) throw new ArgumentOutOfRangeException("valuesInArray", "Argument valuesInArray must have 12*16 byte. 16 channels for 3 FloatAndState values.");
            for (int i = 0; i < 16; i++)
            {
                // Channel i occupies bytes 12*i..12*i+11 of the block, so channel 2 starts at byte
                // 24.
                channelValues[i] = new ChannelValue(valuesInArray.Skip(12 * i).Take(12).ToArray());
            }
        }

        public FloatAndState ValueTS { get; set; }

        public byte Aux0 { get; set; }
        public byte Aux1 { get; set; }

        public byte SetupAct { get; set; }

        public MeassuredData(byte[] data)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (data.Length != 213) throw new ArgumentOutOfRangeException("data", "Argument data must be 0xd4 length.");

            BateryVoltage = data[0];
            ConfNumber = data[1];
            // BitConverter reads the two bytes in the host machine's byte order, as it also does
            // for Alarm1 and Alarm2.
            DeviceState = BitConverter.ToUInt16(data, 2);
            MemoryState = data[4];
            TimeZone = data[5];
            SetTime(data.Skip(6).Take(4).ToArray());
            Alarm1 = BitConverter.ToUInt16(data, 10);
            Alarm2 = BitConverter.ToUInt16(data, 12);
            // Bytes 14..205 hold 16 channels of 12 bytes each, so ValueTS follows at 206 and the
            // three trailing bytes sit at 210..212.
            SetChannelValues(data.Skip(14).Take(16 * 12).ToArray());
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
        /// Each reading takes four bytes: Actual at 0, Min at 4, Max at 8.
        /// </summary>
        public ChannelValue(byte[] channelInArray)
        {
            if (channelInArray == null) throw new ArgumentNullException("channelInArray");
            if (channelInArray.Length != 12) throw new ArgumentOutOfRangeException("channelInArray", "Argument channelInArray must be 12 length.");

            Actual = new FloatAndState(channelInArray, 0);
            Min = new FloatAndState(channelInArray, 4);
            Max = new FloatAndState(channelInArray, 8);
        }
    }
}
