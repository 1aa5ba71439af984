/*
 * Maps each Sigfox device kind byte to a DevSpec, which holds the model name and the quantity
 * measured on each channel. The table is built once, when the class is first used. GetDevSpec
 * looks up a kind, and DevSpec.GetChSpec then looks up a channel. Each throws ArgumentException
 * for an unknown key instead of returning null. A channel's number comes from its position in the
 * DevSpec constructor call, counted from 1. A null leaves a gap in the numbering rather than
 * shifting the later channels down.
 */
using System;
using System.Collections.Generic;
using CalleLia.Enums;

namespace CalleLia.Consts
{
    /// <summary>
    /// Consts for Sigfox sensors; kinds 0x01..0x14 and their channels as the SgxSensor device table
    /// (Melvitia.Configuration.Types.SgxSensor.SgxSensorChannelHelper) lists them
    /// </summary>
    public static class SigfoxConsts
    {
        /// <summary>
        /// The quantity text that the table below stores in ChannelSpec.Quantity, so a channel's
        /// Quantity can be compared with these constants.
        /// </summary>
        public const string QUANTITY_NAME_TEMPERATURE = "Temperature";
        public const string QUANTITY_NAME_RH = "Relative humidity";
        public const string QUANTITY_NAME_DEW_POINT = "Dew point";
        public const string QUANTITY_NAME_CO2 = "CO2 concentration";
        public const string QUANTITY_NAME_ATMOSPHERIC_PRESSURE = "Atmospheric pressure";
        public const string QUANTITY_NAME_BINARY_INPUT = "Binary input";
        public const string QUANTITY_NAME_MSG_COUNT = "Message count";
        public const string QUANTITY_NAME_MSG_NO = "Message number";

        /// <summary>
        /// Short private aliases that keep the table rows readable. They have the same values as
        /// the public constants, so a Quantity read back equals the matching QUANTITY_NAME_
        /// constant.
        /// </summary>
        private const string T = QUANTITY_NAME_TEMPERATURE, RH = QUANTITY_NAME_RH, DP = QUANTITY_NAME_DEW_POINT,
            CO2 = QUANTITY_NAME_CO2, P = QUANTITY_NAME_ATMOSPHERIC_PRESSURE, BIN = QUANTITY_NAME_BINARY_INPUT;

        /// <summary>
        /// Maps kind byte to device spec. A null in a row marks a channel number the device lacks:
        /// kind 0x03 has channels 1, 2 and 4, and GetChSpec(3) on it throws. A duplicate key here
        /// throws when the class is initialized.
        /// </summary>
        private static readonly Dictionary<byte, DevSpec> devSpecs = new Dictionary<byte, DevSpec>
        {
            { 0x01, new DevSpec("ST110", T) },
            { 0x02, new DevSpec("BTH100lbc", T, T, T, T) },
            { 0x03, new DevSpec("LTB100", T, RH, null, DP) },
            { 0x04, new DevSpec("StxD29", T, RH, null, DP) },
            { 0x05, new DevSpec("LTG150", T, RH, CO2, DP) },
            { 0x06, new DevSpec("ST130", CO2) },
            { 0x07, new DevSpec("StxD300F", T, RH, P, DP) },
            { 0x08, new DevSpec("B80101Pt1000", T, T, BIN, BIN) },
            { 0x09, new DevSpec("LDB200x", T, RH, P, DP) },
            { 0x0A, new DevSpec("STDUOPt1000", T) },
            { 0x0B, new DevSpec("STDUOD202", T, BIN, BIN) },
            { 0x0C, new DevSpec("STDUODbinar", T, T, T) },
            { 0x0D, new DevSpec("STP130", CO2, T) },
            { 0x0E, new DevSpec("STPt130", CO2, T, P) },
            { 0x0F, new DevSpec("MuxPt1000", T, T, T, T) },
            { 0x10, new DevSpec("SMG1", QUANTITY_NAME_MSG_COUNT, QUANTITY_NAME_MSG_NO) },
            { 0x11, new DevSpec("STD14T", T) },
            { 0x12, new DevSpec("ST14H", T, RH, null, DP) },
            { 0x13, new DevSpec("StxD31RHlbc", T, RH, null, DP) },
            { 0x14, new DevSpec("HTG1Pt1000lbc", T, T, T) },
        };

        /// <summary>
        /// Throws ArgumentException if kind not found
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static DevSpec GetDevSpec(byte kind)
        {
            if (!devSpecs.ContainsKey(kind))
            {
                // The kind is printed in decimal, so an unknown kind 0x15 reads "Unknown kind
                // (21)".
                throw new ArgumentException(string.Format("{0}.{1} Unknown kind ({2})", "SigfoxConsts", "GetDevSpec", kind));
            }
            return devSpecs[kind];
        }

        /// <summary>
        /// This serie offers both time origins, with DeviceTime first.
        /// </summary>
        public static readonly TimeOriginEnum[] TimeOrigins = new TimeOriginEnum[] { TimeOriginEnum.DeviceTime, TimeOriginEnum.ArrivalTime };

        public class DevSpec
        {
            public string Model { get; private set; }

            /// <summary>
            /// Only the constructor fills this, and nothing changes it afterwards, so lookups see a
            /// fixed set of channels.
            /// </summary>
            private Dictionary<byte, ChannelSpec> chSpecs = new Dictionary<byte, ChannelSpec>();

            /// <summary>
            /// Throws ArgumentException if chNum not found
            /// </summary>
            /// <param name="chNum"></param>
            /// <returns></returns>
            public ChannelSpec GetChSpec(byte chNum)
            {
                if (!chSpecs.ContainsKey(chNum))
                {
                    throw new ArgumentException(string.Format("{0}.{1} Unknown chNum ({2})", "DevSpec", "GetChSpec", chNum));
                }
                return chSpecs[chNum];
            }

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="aModel"></param>
            /// <param name="aQuantities">quantity of channel 1, 2, ...; null for a channel the device has not</param>
            public DevSpec(string aModel, params string[] aQuantities)
            {
                Model = aModel;
                // Position i becomes channel i + 1. For example, DevSpec("STDUOD202", T, BIN, BIN)
                // gives channel 1 Temperature, channel 2 Binary input and channel 3 Binary input.
                for (byte i = 0; i < aQuantities.Length; i++)
                {
                    // A null entry gets no ChannelSpec, but the index still advances, so channel 4
                    // of kind 0x03 stays channel 4.
                    if (aQuantities[i] != null)
                    {
                        chSpecs.Add((byte)(i + 1), new ChannelSpec((byte)(i + 1), aQuantities[i]));
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a channel number with its quantity name. ChNum equals the key it is stored under
        /// in DevSpec.
        /// </summary>
        public class ChannelSpec
        {
            public byte ChNum { get; private set; }

            public string Quantity { get; private set; }

            public ChannelSpec(byte aChNum, string aQuantity)
            {
                ChNum = aChNum;
                Quantity = aQuantity;
            }
        }
    }
}
