/*
 * Holds the fields of a device info block and, for each shown channel value, a DisplayValue that
 * keeps a raw 24-byte copy of its slice and parses the current, minimum and maximum values from
 * the start of that slice.
 */
using System;
using Melvitia.Types;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Blok Info přístroje Multilogger (512 B) stažený se záznamem
    /// </summary>
    public class DeviceInfo
    {
        public byte[] Firmware { get; set; }
        public byte[] FirmwareX { get; set; }
        public byte SCom { get; set; }
        public byte NConf { get; set; }
        public byte SetupAct { get; set; }
        public byte Slf300mV { get; set; }
        public byte SlfBat { get; set; }
        public FloatAndState IntTem { get; set; }
        public byte[] AState { get; set; }
        public byte RamOccP { get; set; }
        public DateTime DeviceTime { get; set; }
        public ushort Alarm1 { get; set; }
        public ushort Alarm2 { get; set; }
        public FloatAndState MValueTS { get; set; }
        public byte Aux0 { get; set; }
        public byte Aux1 { get; set; }
        public DisplayValue[] Values { get; set; }
        public DateTime StartPCRecTime { get; set; }
        public DateTime EndPCRecTime { get; set; }
    }

    /// <summary>
    /// Zobrazovaná hodnota kanálu v bloku Info (24 B): aktuální, minimální a maximální hodnota, zbytek bloku
    /// zůstává v Data
    /// </summary>
    public class DisplayValue
    {
        public const int SIZE = 24;

        public byte[] Data { get; private set; }
        public FloatAndState Value { get; private set; }
        public FloatAndState ValueMin { get; private set; }
        public FloatAndState ValueMax { get; private set; }

        public DisplayValue(byte[] data, int index)
        {
            Data = new byte[SIZE];
            // Array.Copy throws unless data holds at least index + 24 bytes, and the copy lets
            // later bytes of the slice stay reachable through Data. For index 48 it copies bytes
            // 48 to 71, and the three values below are read from the source array at 48, 52 and
            // 56.
            Array.Copy(data, index, Data, 0, SIZE);
            Value = new FloatAndState(data, index);
            ValueMin = new FloatAndState(data, index + 4);
            ValueMax = new FloatAndState(data, index + 8);
        }
    }
}
