/*
 * Holds the static catalogue of LoRa sensor kinds: each kind byte maps to a DevSpec holding a
 * model string and a dictionary of ChannelSpec entries keyed by channel number. Callers look a
 * kind up through GetDevSpec, then query channels through GetChSpec or HasChannel and the derived
 * flags HasPress, HasCO2 and NeedSetAtmPress. BinDescs is a separate table of binary-state labels
 * read through GetBin0Desc and GetBin1Desc, each falling back to its own default entry. The tables
 * are built once in static initialisers, and the methods here only read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleLia.Enums;

namespace CalleLia.Consts
{
    /// <summary>
    /// Consts for Lora sensors
    /// </summary>
    public static class LoraSensorConsts
    {
        /// <summary>
        /// Upper bound on channel numbers per device; every channel key in devSpecs lies between 1
        /// and this value.
        /// </summary>
        public const int PHYS_CH_MAX_CNT = 4;

        /// <summary>
        /// Display names passed as the Quantity argument of ChannelSpec; several channels share one
        /// name, so the name alone does not identify a channel.
        /// </summary>
        public const string QUANTITY_NAME_TEMPERATURE = "Temperature";
        public const string QUANTITY_NAME_RH = "Relative humidity";
        public const string QUANTITY_NAME_DEW_POINT = "Dew point";
        public const string QUANTITY_NAME_CO2 = "CO2 concentration";
        public const string QUANTITY_NAME_ATMOSPHERIC_PRESSURE = "Atmospheric pressure";
        public const string QUANTITY_NAME_BINARY_INPUT = "Binary input";
        public const string QUANTITY_NAME_TEMPERATURE_EXTERNAL = "Temperature external";
        public const string QUANTITY_NAME_TEMPERATURE_INTERNAL = "Temperature internal";



        /// <summary>
        /// Keyed by device kind; each key equals the kind passed to its DevSpec, and each inner key
        /// equals the ChNum of its ChannelSpec, so lookup keys and stored numbers agree. Neither
        /// kinds nor channel numbers are contiguous: kinds 6 to 8, 13 and 14 are absent, and kinds
        /// 3 and 4 have no channel 3.
        /// </summary>
        public static readonly Dictionary<byte, DevSpec> devSpecs = new Dictionary<byte, DevSpec>
        {
            {1, new DevSpec(1, "W0910", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -30, 60)},
                })
            },
            {2, new DevSpec(2, "W0941", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -200, 260) },
                    { 2, new ChannelSpec(2, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -200, 260) },
                    { 3, new ChannelSpec(3, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -200, 260) },
                    { 4, new ChannelSpec(4, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -200, 260) }
                })
            },

            {3, new DevSpec(3, "W3910", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -30, 60) },
                    { 2, new ChannelSpec(2, QuantityEnum.relHum, 10, 1, QUANTITY_NAME_RH, "%RH", "0", "1", 0, 100) },
                    { 4, new ChannelSpec(4, QuantityEnum.dewPoint, 10, 1, QUANTITY_NAME_DEW_POINT, "°C", "0", "1", -60, 60) },
                })
            },
            {4, new DevSpec(4, "W3911", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -30, 105) },
                    { 2, new ChannelSpec(2, QuantityEnum.relHum, 10, 1, QUANTITY_NAME_RH, "%RH", "0", "1", 0, 100) },
                    { 4, new ChannelSpec(4, QuantityEnum.dewPoint, 10, 1, QUANTITY_NAME_DEW_POINT, "°C", "0", "1", -70, 105) },
                })
            },
            {5, new DevSpec(5, "W6910", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -30, 60) },
                    { 2, new ChannelSpec(2, QuantityEnum.relHum, 10, 1, QUANTITY_NAME_RH, "%RH", "0", "1", 0, 100) },
                    { 3, new ChannelSpec(3, QuantityEnum.co2, 1, 0, QUANTITY_NAME_CO2, "ppm", "0", "1", 0, 5000) },
                    { 4, new ChannelSpec(4, QuantityEnum.dewPoint, 10, 1, QUANTITY_NAME_DEW_POINT, "°C", "0", "1", -70, 105) },
                })
            },


            {9, new DevSpec(9, "W7910", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -30, 60) },
                    { 2, new ChannelSpec(2, QuantityEnum.relHum, 10, 1, QUANTITY_NAME_RH, "%RH", "0", "1", 0, 100) },
                    { 3, new ChannelSpec(3, QuantityEnum.press, 10, 1, QUANTITY_NAME_ATMOSPHERIC_PRESSURE, "hPa", "0", "1", 400, 1300) },
                    { 4, new ChannelSpec(4, QuantityEnum.dewPoint, 10, 1, QUANTITY_NAME_DEW_POINT, "°C", "0", "1", -70, 105) },
                })
            },
            {10, new DevSpec(10, "W0911", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -200, 260) },
                })
            },
            {11, new DevSpec(11, "W0950", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -30, 60) },
                    { 2, new ChannelSpec(2, QuantityEnum.bin, 1, 0, QUANTITY_NAME_BINARY_INPUT, "", "state 0", "state 1", 0, 1) },
                    { 3, new ChannelSpec(3, QuantityEnum.bin, 1, 0, QUANTITY_NAME_BINARY_INPUT, "", "state 0", "state 1", 0, 1) },
                })
            },
            {12, new DevSpec(12, "W0932", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE_EXTERNAL, "°C", "0", "1", -200, 260) },
                    { 2, new ChannelSpec(2, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE_EXTERNAL, "°C", "0", "1", -200, 260) },
                    { 3, new ChannelSpec(3, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE_INTERNAL, "°C", "0", "1", -30, 60) },
                })
            },


            {15, new DevSpec(15, "W0941E", new Dictionary<byte, ChannelSpec>()
                {
                    { 1, new ChannelSpec(1, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -200, 260) },
                    { 2, new ChannelSpec(2, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -200, 260) },
                    { 3, new ChannelSpec(3, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -200, 260) },
                    { 4, new ChannelSpec(4, QuantityEnum.temp, 10, 1, QUANTITY_NAME_TEMPERATURE, "°C", "0", "1", -200, 260) }
                })
            }


        };

        /// <summary>
        /// Labels indexed 0 to 25; entries 0 and 1 double as the fallbacks of GetBin0Desc and
        /// GetBin1Desc, so renumbering them changes what those methods return for unknown indexes.
        /// </summary>
        public static readonly Dictionary<int, string> BinDescs = new Dictionary<int, string>
        {
            {  0, "ON"},
            {  1, "OFF"},
            {  2, "OPEN"},
            {  3, "CLOSE"},
            {  4, "0"},
            {  5, "1"},
            {  6, "L"},
            {  7, "H"},
            {  8, "Lo"},
            {  9, "Hi"},
            { 10, "RUN"},
            { 11, "STOP"},
            { 12, "HEAT"},
            { 13, "HALT"},
            { 14, "COOL"},
            { 15, "LAMP"},
            { 16, "SPIN"},
            { 17, "AIR"},
            { 18, "FAIL"},
            { 19, "FILL"},
            { 20, "FULL"},
            { 21, "EMPTY"},
            { 22, "DONE"},
            { 23, "TURN"},
            { 24, "DRY"},
            { 25, "ALARM"},
        };



        /// <summary>
        /// Returns the same fixed series label on every call; MSConsts exposes a member of the same
        /// name for its own series.
        /// </summary>
        public static string SerieCommonModel { get => "Wx9xx"; }

        /// <summary>
        /// Throws ArgumentException if kind not found
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static DevSpec GetDevSpec(byte kind)
        {
            // Checking first makes an unknown kind raise ArgumentException with a readable message
            // instead of the indexer's KeyNotFoundException; for example kind 6 produces
            // "LoraSensorConsts.GetDevSpec Unknown kind (6)".
            if (!devSpecs.ContainsKey(kind))
            {
                throw new ArgumentException(string.Format("{0}.{1} Unknown kind ({2})", "LoraSensorConsts", "GetDevSpec", kind));
            }
            return devSpecs[kind];
        }

        /// <summary>
        /// A live view of the dictionary's values rather than a copy, so it reflects any later
        /// change to devSpecs.
        /// </summary>
        public static ICollection<DevSpec> DevSpecs { get => devSpecs.Values; }

        /// <summary>
        /// `ON` if invalid index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GetBin0Desc(int index)
        {
            // Any index outside 0 to 25, such as -1 or 26, yields BinDescs[0], "ON", so a bad
            // index does not throw while entry 0 exists.
            if (!BinDescs.ContainsKey(index))
            {
                return BinDescs[0];
            } 

            return BinDescs[index];
        }

        /// <summary>
        /// `OFF` if invalid index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GetBin1Desc(int index)
        {
            // Same fallback as GetBin0Desc but to entry 1, "OFF"; valid indexes give the same
            // label from both methods, e.g. index 12 gives "HEAT" from either.
            if (!BinDescs.ContainsKey(index))
            {
                return BinDescs[1];
            }

            return BinDescs[index];
        }

        /// <summary>
        /// for parameter `AnalogInputDAmper.ctrl.IntEval`
        /// </summary>
        public static readonly int[] AllowedIntEvalValues = new int[] { 0, 1, 2, 3 };

        /// <summary>
        /// A one-element array whose single element is the default value of TimeOriginEnum, since
        /// array elements start at their type's default.
        /// </summary>
        public static readonly TimeOriginEnum[] TimeOrigins  = new TimeOriginEnum[1];

        /// <summary>
        /// Describes one device kind; Kind and Model are set only by the constructor, while
        /// IsMsgUp2Type has a public setter and stays false in the table because no entry sets it.
        /// </summary>
        public class DevSpec
        {
            public string Model { get; private set; }

            public byte Kind { get; private set; }

            private Dictionary<byte, ChannelSpec> chSpecs { get; set; }

            public ICollection<ChannelSpec> ChSpecs { get => chSpecs.Values; }

            /// <summary>
            /// Throws ArgumentException if chNum not found
            /// </summary>
            /// <param name="chNum"></param>
            /// <returns></returns>
            public ChannelSpec GetChSpec(byte chNum)
            {
                // Same pattern as GetDevSpec: an unknown channel raises ArgumentException, e.g.
                // channel 3 on kind 3 gives "DevSpec.GetChSpec Unknown chNum (3)"; call HasChannel
                // first to avoid the exception.
                if (!chSpecs.ContainsKey(chNum))
                {
                    throw new ArgumentException(string.Format("{0}.{1} Unknown chNum ({2})", "DevSpec", "GetChSpec", chNum));
                }
                return chSpecs[chNum];
            }

            /// <summary>
            /// Non-throwing counterpart of GetChSpec; for kind 3 it returns true for 1, 2 and 4 and
            /// false for 3.
            /// </summary>
            public bool HasChannel(byte chNum)
            {
                return chSpecs.ContainsKey(chNum);
            }

            /// <summary>
            /// Returns false instead of throwing when no channel dictionary was supplied; otherwise
            /// true if any channel's quantity is press, which in devSpecs holds only for kind 9.
            /// </summary>
            public bool HasPress
            {
                get
                {
                    bool result = false;

                    if (chSpecs != null)
                    {
                        result = chSpecs.Where(ch => ch.Value.IsPress).Count() > 0;
                    }

                    return result;
                }
            }

            /// <summary>
            /// True only for a device with a CO2 channel whose kind is neither 5 nor 13; kind 5 is
            /// the only table entry with a CO2 channel, so it evaluates false for every entry in
            /// devSpecs.
            /// </summary>
            public bool NeedSetAtmPress
            {
                get
                {
                    return HasCO2 && Kind != 5 && Kind != 13;
                }
            }

            /// <summary>
            /// Scans all channels like HasPress, matching co2 instead of press, and is false when
            /// no channel dictionary was given.
            /// </summary>
            public bool HasCO2
            {
                get
                {
                    bool result = false;

                    if (chSpecs != null)
                    {
                        result = chSpecs.Where(ch => ch.Value.QuantityEnum == QuantityEnum.co2).Count() > 0;
                    }

                    return result;
                }
            }

            /// <summary>
            /// is true, if sensor supports message up type 2
            /// </summary>
            public bool IsMsgUp2Type { get; set; }

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="kind"></param>
            /// <param name="aModel"></param>
            /// <param name="aChSpecs"></param>
            public DevSpec(byte kind, string aModel, Dictionary<byte, ChannelSpec> aChSpecs)
            {
                Kind = kind;
                Model = aModel;
                chSpecs = aChSpecs;
            }
        }

        /// <summary>
        /// ChannelIdxName uses these member names as text, so renaming a member changes the
        /// generated channel names.
        /// </summary>
        public enum QuantityEnum
        {
            temp, relHum, dewPoint, press, co2, bin
        }

        /// <summary>
        /// Static description of one channel, with every value fixed at construction through
        /// private setters.
        /// </summary>
        public class ChannelSpec
        {
            public byte ChNum { get; private set; }
            /// <summary>
            /// Is binary?
            /// </summary>
            public bool IsBin
            {
                get
                {
                    return QuantityEnum == QuantityEnum.bin;
                }
            }

            public QuantityEnum QuantityEnum { get; private set; }

            public int Koef { get; private set; }

            /// <summary>
            /// Every devSpecs entry omits the optional hysteresis argument, so there it equals
            /// Koef: 10 for most channels and 1 for the CO2 and binary channels.
            /// </summary>
            public int HysteresisKoef { get; private set; }


            public int DecimalPlaces { get; private set; }
            public bool IsPress
            {
                get
                {
                    return QuantityEnum == QuantityEnum.press;
                }
            }

            public string Unit { get; private set; }

            public string Quantity { get; private set; }

            public string Bin0Desc { get; private set; }

            public string Bin1Desc { get; private set; }

            public int Min { get; private set; }

            public int Max { get; private set; } = 100;

            /// <summary>
            /// Concatenates the enum member name with the channel number, e.g. relHum on channel 2
            /// gives "relHum2" and bin on channel 3 gives "bin3".
            /// </summary>
            public string ChannelIdxName { get => QuantityEnum.ToString() + ChNum.ToString(); }

            public ChannelSpec(byte aChNum, QuantityEnum aQuantityEnum, int aKoef, int aDecimalPlaces, string aQuantity, string aUnit, string aBin0Desc, string aBin1Desc, int aMin, int aMax, int? hysteresisKoef = null)
            {
                ChNum = aChNum;
                QuantityEnum = aQuantityEnum;
                Koef = aKoef;
                // The ?? keeps an explicit hysteresis coefficient, including 0, and substitutes
                // aKoef only when the argument is null or omitted.
                HysteresisKoef = hysteresisKoef ?? aKoef;
                DecimalPlaces = aDecimalPlaces;
                Unit = aUnit;
                Quantity = aQuantity;
                Bin0Desc = aBin0Desc;
                Bin1Desc = aBin1Desc;
                Min = aMin;
                Max = aMax;
            }
        }
    }
}
