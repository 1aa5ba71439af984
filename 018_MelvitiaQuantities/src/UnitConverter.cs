/*
 * Converts float values between pressure units and between temperature units by looking up a
 * conversion delegate in static tables keyed by (from, to) unit pairs. Pressure conversion uses
 * hPa as a hub: each unit has a direct method to and from hPa, and every other pair chains
 * source-to-hPa with hPa-to-target. Temperature has two tables, one for absolute readings with the
 * 32-degree offset and one for differences that only scale, and a flag picks between them. The
 * public ConvertValue overloads return the input unchanged when both units match and throw
 * NotImplementedException for any pair the tables lack. The tables are built once when the type is
 * initialized and are only read afterwards.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using System;
using System.Collections.Generic;

namespace Melvitia.Quantities
{
    /// <summary>
    /// Holds no mutable state, so the ConvertValue overloads depend only on their arguments and the
    /// fixed tables.
    /// </summary>
    public static class UnitConverter
    {
        #region Internal Types

        /// <summary>
        /// Shape of every table value: one float in, one float out. Named static methods and the
        /// chained lambdas in the pressure table both convert to it.
        /// </summary>
        private delegate float ConvertMethod(float value);

        #endregion

        #region Temp Conversion

        /// <summary>
        /// Conversions for absolute temperature readings. It holds only the celsius/fahrenheit pair
        /// in both directions. Keys are new Tuple instances, and lookups still match because Tuple
        /// compares by its items, not by reference.
        /// </summary>
        static readonly Dictionary<Tuple<TemperatureUnitEnum, TemperatureUnitEnum>, ConvertMethod> I_TEMP_TABLE = new Dictionary<Tuple<TemperatureUnitEnum, TemperatureUnitEnum>, ConvertMethod>()
        {
            { new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(TemperatureUnitEnum.celsius, TemperatureUnitEnum.fahrenheit), I_ConvertDegCToDegF },
            { new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(TemperatureUnitEnum.fahrenheit, TemperatureUnitEnum.celsius), I_ConvertDegFToDegC },
        };

        /// <summary>
        /// Conversions for temperature differences, where the 32-degree offset cancels out and only
        /// the 9/5 ratio applies. A rise of 10 °C is a rise of 18 °F, while a reading of 10 °C is
        /// 50 °F.
        /// </summary>
        static readonly Dictionary<Tuple<TemperatureUnitEnum, TemperatureUnitEnum>, ConvertMethod> D_TEMP_TABLE = new Dictionary<Tuple<TemperatureUnitEnum, TemperatureUnitEnum>, ConvertMethod>()
        {
            { new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(TemperatureUnitEnum.celsius, TemperatureUnitEnum.fahrenheit), D_ConvertDegCToDegF },
            { new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(TemperatureUnitEnum.fahrenheit, TemperatureUnitEnum.celsius), D_ConvertDegFToDegC },
        };


        /// <summary>
        /// The result is scaled first and then offset: 100 °C gives 100 * 9 / 5 = 180, plus 32 =
        /// 212 °F.
        /// </summary>
        static float I_ConvertDegCToDegF(float value) { return (value * 9.0f / 5.0f) + 32.0f; }
        /// <summary>
        /// The offset is removed before scaling, the reverse order of the method above: 212 °F
        /// gives 212 - 32 = 180, and 180 * 5 / 9 = 100 °C.
        /// </summary>
        static float I_ConvertDegFToDegC(float value) { return ((value - 32.0f) * 5.0f / 9.0f); }

        /// <summary>
        /// The same ratio as the absolute conversion but without the +32, so a difference of 5 °C
        /// becomes 9 °F.
        /// </summary>
        static float D_ConvertDegCToDegF(float value) { return (value * 9.0f / 5.0f); }
        /// <summary>
        /// Inverse of the difference conversion above: a difference of 9 °F becomes 5 °C.
        /// </summary>
        static float D_ConvertDegFToDegC(float value) { return (value * 5.0f / 9.0f); }

        #endregion
        #region Press Conversion

        /// <summary>
        /// Covers all 56 ordered pairs of distinct units among the eight listed, seven per source
        /// unit. Pairs involving hPa map straight to a single method. Every other pair is a lambda
        /// that first converts to hPa and then from hPa to the target. For example, kPa to PSI
        /// turns 10 kPa into 100 hPa and then into 1.450377 PSI. Adding a unit means adding its two
        /// hPa methods and entries in both directions against every existing unit, or ConvertValue
        /// will throw for the missing pairs.
        /// </summary>
        static readonly Dictionary<Tuple<PressureUnitEnum, PressureUnitEnum>, ConvertMethod> PRESS_TABLE = new Dictionary<Tuple<PressureUnitEnum, PressureUnitEnum>, ConvertMethod>()
        {
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.hPa,    PressureUnitEnum.kPa    ),ConvertHPaToKPa   }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.hPa,    PressureUnitEnum.mbar   ),ConvertHPaToMBar }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.hPa,    PressureUnitEnum.mmHg   ),ConvertHPaToMmHg }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.hPa,    PressureUnitEnum.inHg   ),ConvertHPaToInHg }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.hPa,    PressureUnitEnum.inH2O  ),ConvertHPaToInH2O}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.hPa,    PressureUnitEnum.PSI   ),ConvertHPaToPSI  }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.hPa,    PressureUnitEnum.ozIn2 ),ConvertHPaToOzIn2}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.kPa,    PressureUnitEnum.hPa    ),ConvertKPaToHPa   },                                                                                    
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.kPa,    PressureUnitEnum.mbar   ),value => (ConvertHPaToMBar(ConvertKPaToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.kPa,    PressureUnitEnum.mmHg   ),value => (ConvertHPaToMmHg (ConvertKPaToHPa(value)))},  
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.kPa,    PressureUnitEnum.inHg   ),value => (ConvertHPaToInHg (ConvertKPaToHPa(value)))},  
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.kPa,    PressureUnitEnum.inH2O  ),value => (ConvertHPaToInH2O(ConvertKPaToHPa(value)))},   
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.kPa,    PressureUnitEnum.PSI   ),value => (ConvertHPaToPSI  (ConvertKPaToHPa(value)))},   
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.kPa,    PressureUnitEnum.ozIn2 ),value => (ConvertHPaToOzIn2(ConvertKPaToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mbar,   PressureUnitEnum.hPa    ),ConvertMBarToHPa  },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mbar,   PressureUnitEnum.kPa    ),value => (ConvertHPaToKPa (ConvertMBarToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mbar,   PressureUnitEnum.mmHg   ),value => (ConvertHPaToMmHg(ConvertMBarToHPa(value)))},                                                                                    
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mbar,   PressureUnitEnum.inHg   ),value => (ConvertHPaToInHg(ConvertMBarToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mbar,   PressureUnitEnum.inH2O  ),value => (ConvertHPaToInH2O(ConvertMBarToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mbar,   PressureUnitEnum.PSI   ),value => (ConvertHPaToPSI(ConvertMBarToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mbar,   PressureUnitEnum.ozIn2 ),value => (ConvertHPaToOzIn2(ConvertMBarToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mmHg ,  PressureUnitEnum.hPa    ) ,ConvertMmHgToHPa },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mmHg ,  PressureUnitEnum.kPa    ) ,value => (ConvertHPaToKPa (ConvertMmHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mmHg ,  PressureUnitEnum.mbar   ) ,value => (ConvertHPaToMBar(ConvertMmHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mmHg ,  PressureUnitEnum.inHg   ) ,value => (ConvertHPaToInHg(ConvertMmHgToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mmHg ,  PressureUnitEnum.inH2O  ) ,value => (ConvertHPaToInH2O(ConvertMmHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mmHg ,  PressureUnitEnum.PSI   ) ,value => (ConvertHPaToPSI(ConvertMmHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.mmHg ,  PressureUnitEnum.ozIn2 ) ,value => (ConvertHPaToOzIn2(ConvertMmHgToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inHg,   PressureUnitEnum.hPa    ),ConvertInHgToHPa  },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inHg,   PressureUnitEnum.kPa    ),value => (ConvertHPaToKPa  (ConvertInHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inHg,   PressureUnitEnum.mbar   ),value => (ConvertHPaToMBar (ConvertInHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inHg,   PressureUnitEnum.mmHg   ),value => (ConvertHPaToMmHg (ConvertInHgToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inHg,   PressureUnitEnum.inH2O  ),value => (ConvertHPaToInH2O(ConvertInHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inHg,   PressureUnitEnum.PSI   ),value => (ConvertHPaToPSI  (ConvertInHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inHg,   PressureUnitEnum.ozIn2 ),value => (ConvertHPaToOzIn2(ConvertInHgToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inH2O,  PressureUnitEnum.hPa    ),ConvertInH2OToHPa },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inH2O,  PressureUnitEnum.kPa    ),value => (ConvertHPaToKPa  (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inH2O,  PressureUnitEnum.mbar   ),value => (ConvertHPaToMBar (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inH2O,  PressureUnitEnum.mmHg   ),value => (ConvertHPaToMmHg (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inH2O,  PressureUnitEnum.inHg   ),value => (ConvertHPaToInHg (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inH2O,  PressureUnitEnum.PSI   ),value => (ConvertHPaToPSI  (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.inH2O,  PressureUnitEnum.ozIn2 ),value => (ConvertHPaToOzIn2(ConvertInH2OToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSI,   PressureUnitEnum.hPa    ),ConvertPSIToHPa  },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSI,   PressureUnitEnum.kPa    ),value => (ConvertHPaToKPa (ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSI,   PressureUnitEnum.mbar   ),value => (ConvertHPaToMBar(ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSI,   PressureUnitEnum.mmHg   ),value => (ConvertHPaToMmHg(ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSI,   PressureUnitEnum.inHg   ),value => (ConvertHPaToInHg(ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSI,   PressureUnitEnum.inH2O  ),value => (ConvertHPaToInH2O(ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSI,   PressureUnitEnum.ozIn2 ),value => (ConvertHPaToOzIn2(ConvertPSIToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.ozIn2, PressureUnitEnum.hPa    ),ConvertOzIn2ToHPa},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.ozIn2, PressureUnitEnum.kPa    ),value => (ConvertHPaToKPa (ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.ozIn2, PressureUnitEnum.mbar   ),value => (ConvertHPaToMBar(ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.ozIn2, PressureUnitEnum.mmHg   ),value => (ConvertHPaToMmHg(ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.ozIn2, PressureUnitEnum.inHg   ),value => (ConvertHPaToInHg(ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.ozIn2, PressureUnitEnum.inH2O  ),value => (ConvertHPaToInH2O(ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.ozIn2, PressureUnitEnum.PSI   ),value => (ConvertHPaToPSI(ConvertOzIn2ToHPa(value)))},
        };

        /// <summary>
        /// Each factor is the number of target units per hPa, so these methods multiply. 1013.25
        /// hPa * 0.02953007 gives about 29.92 inHg.
        /// </summary>
        static float ConvertHPaToPSI    (float value) { return value * 0.01450377F; }
        static float ConvertHPaToInHg   (float value) { return value * 0.02953007F; }
        /// <summary>
        /// The factor is 1, so hPa and mbar values are numerically the same.
        /// </summary>
        static float ConvertHPaToMBar   (float value) { return value * 1.0F;        }
        static float ConvertHPaToOzIn2  (float value) { return value * 0.23206030F; }
        static float ConvertHPaToMmHg   (float value) { return value * 0.75006160F; }
        static float ConvertHPaToInH2O  (float value) { return value * 0.40146290F; }
        /// <summary>
        /// One kPa is ten hPa, so the hPa value is scaled down by 0.1.
        /// </summary>
        static float ConvertHPaToKPa    (float value) { return value * 0.1F;        }


        /// <summary>
        /// The reverse conversions divide by the same factors used in the hPa-to-X methods above
        /// instead of multiplying by separate reciprocals. A round trip hPa → X → hPa therefore
        /// differs from the input only by float rounding.
        /// </summary>
        static float ConvertPSIToHPa    (float value) { return value / 0.01450377F; }
        static float ConvertInHgToHPa   (float value) { return value / 0.02953007F; }
        static float ConvertMBarToHPa   (float value) { return value / 1.0F;        }
        /// <summary>
        /// This literal, like the mmHg and inH2O ones below, lacks the trailing zero of its
        /// counterpart above but has the same float value, so the pair stays exact inverses.
        /// </summary>
        static float ConvertOzIn2ToHPa  (float value) { return value / 0.2320603F; }
        static float ConvertMmHgToHPa   (float value) { return value / 0.7500616F; }
        static float ConvertInH2OToHPa  (float value) { return value / 0.4014629F; }
        /// <summary>
        /// Dividing by 0.1F, which has no exact binary representation, can leave a small float
        /// error in the hPa result.
        /// </summary>
        static float ConvertKPaToHPa    (float value) { return value / 0.1F;        }



        #endregion

        /// <summary>
        /// Converts a pressure value. Because the table has no identity entries, the equality check
        /// must come before the lookup. Without it, a same-unit call such as hPa to hPa would reach
        /// the throw.
        /// </summary>
        public static float ConvertValue(float value, PressureUnitEnum from, PressureUnitEnum to)
        {
            if (from == to) return value;

            // The tuple is built fresh for each call and finds its entry by value equality of the
            // two enum members.
            if (PRESS_TABLE.TryGetValue(new Tuple<PressureUnitEnum, PressureUnitEnum>(from, to),out ConvertMethod method))
            {
                return method(value);
            }
            // Reached only for a pair absent from the table, such as an enum member that has no
            // entries.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Converts a temperature. When difference is true, the value is treated as an interval, so
        /// celsius to fahrenheit turns 5 into 9. When it is false, the value is treated as a
        /// reading, and 5 becomes 41.
        /// </summary>
        public static float ConvertValue(float value, TemperatureUnitEnum from, TemperatureUnitEnum to, bool difference)
        {
            // Same units return the value unchanged in both modes. Neither table has identity
            // entries.
            if (from == to) return value;

            // The flag only chooses the table. The key and the lookup are the same for both.
            if ((difference ? D_TEMP_TABLE : I_TEMP_TABLE).TryGetValue(new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(from, to), out ConvertMethod method))
            {
                return method(value);
            }
            // Thrown for any pair other than celsius/fahrenheit, in either mode.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Treats the value as an absolute reading, so the offset-applying table is used.
        /// </summary>
        public static float ConvertValue(float value, TemperatureUnitEnum from, TemperatureUnitEnum to) => ConvertValue(value, from, to, false);
    }
}
