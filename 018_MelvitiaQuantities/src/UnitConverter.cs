using Melvitia.Configuration.Types;
using System;
using System.Collections.Generic;

namespace Melvitia.Quantities
{
    public static class UnitConverter
    {
        #region Internal Types

        private delegate float ConvertMethod(float value);

        #endregion

        #region Temp Conversion

        static readonly Dictionary<Tuple<TemperatureUnitEnum, TemperatureUnitEnum>, ConvertMethod> I_TEMP_TABLE = new Dictionary<Tuple<TemperatureUnitEnum, TemperatureUnitEnum>, ConvertMethod>()
        {
            { new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(TemperatureUnitEnum.DegC, TemperatureUnitEnum.DegF), I_ConvertDegCToDegF },
            { new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(TemperatureUnitEnum.DegF, TemperatureUnitEnum.DegC), I_ConvertDegFToDegC },
        };

        static readonly Dictionary<Tuple<TemperatureUnitEnum, TemperatureUnitEnum>, ConvertMethod> D_TEMP_TABLE = new Dictionary<Tuple<TemperatureUnitEnum, TemperatureUnitEnum>, ConvertMethod>()
        {
            { new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(TemperatureUnitEnum.DegC, TemperatureUnitEnum.DegF), D_ConvertDegCToDegF },
            { new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(TemperatureUnitEnum.DegF, TemperatureUnitEnum.DegC), D_ConvertDegFToDegC },
        };


        static float I_ConvertDegCToDegF(float value) { return (value * 9.0f / 5.0f) + 32.0f; }
        static float I_ConvertDegFToDegC(float value) { return ((value - 32.0f) * 5.0f / 9.0f); }

        static float D_ConvertDegCToDegF(float value) { return (value * 9.0f / 5.0f); }
        static float D_ConvertDegFToDegC(float value) { return (value * 5.0f / 9.0f); }

        #endregion
        #region Press Conversion

        static readonly Dictionary<Tuple<PressureUnitEnum, PressureUnitEnum>, ConvertMethod> PRESS_TABLE = new Dictionary<Tuple<PressureUnitEnum, PressureUnitEnum>, ConvertMethod>()
        {
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.HPa,    PressureUnitEnum.KPa    ),ConvertHPaToKPa   }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.HPa,    PressureUnitEnum.MBar   ),ConvertHPaToMBar }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.HPa,    PressureUnitEnum.MmHg   ),ConvertHPaToMmHg }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.HPa,    PressureUnitEnum.InHg   ),ConvertHPaToInHg }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.HPa,    PressureUnitEnum.InH2O  ),ConvertHPaToInH2O}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.HPa,    PressureUnitEnum.PSIG   ),ConvertHPaToPSI  }, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.HPa,    PressureUnitEnum.Oz_In2 ),ConvertHPaToOzIn2}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.KPa,    PressureUnitEnum.HPa    ),ConvertKPaToHPa   },                                                                                    
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.KPa,    PressureUnitEnum.MBar   ),value => (ConvertHPaToMBar(ConvertKPaToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.KPa,    PressureUnitEnum.MmHg   ),value => (ConvertHPaToMmHg (ConvertKPaToHPa(value)))},  
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.KPa,    PressureUnitEnum.InHg   ),value => (ConvertHPaToInHg (ConvertKPaToHPa(value)))},  
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.KPa,    PressureUnitEnum.InH2O  ),value => (ConvertHPaToInH2O(ConvertKPaToHPa(value)))},   
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.KPa,    PressureUnitEnum.PSIG   ),value => (ConvertHPaToPSI  (ConvertKPaToHPa(value)))},   
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.KPa,    PressureUnitEnum.Oz_In2 ),value => (ConvertHPaToOzIn2(ConvertKPaToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MBar,   PressureUnitEnum.HPa    ),ConvertMBarToHPa  },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MBar,   PressureUnitEnum.KPa    ),value => (ConvertHPaToKPa (ConvertMBarToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MBar,   PressureUnitEnum.MmHg   ),value => (ConvertHPaToMmHg(ConvertMBarToHPa(value)))},                                                                                    
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MBar,   PressureUnitEnum.InHg   ),value => (ConvertHPaToInHg(ConvertMBarToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MBar,   PressureUnitEnum.InH2O  ),value => (ConvertHPaToInH2O(ConvertMBarToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MBar,   PressureUnitEnum.PSIG   ),value => (ConvertHPaToPSI(ConvertMBarToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MBar,   PressureUnitEnum.Oz_In2 ),value => (ConvertHPaToOzIn2(ConvertMBarToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MmHg ,  PressureUnitEnum.HPa    ) ,ConvertMmHgToHPa },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MmHg ,  PressureUnitEnum.KPa    ) ,value => (ConvertHPaToKPa (ConvertMmHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MmHg ,  PressureUnitEnum.MBar   ) ,value => (ConvertHPaToMBar(ConvertMmHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MmHg ,  PressureUnitEnum.InHg   ) ,value => (ConvertHPaToInHg(ConvertMmHgToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MmHg ,  PressureUnitEnum.InH2O  ) ,value => (ConvertHPaToInH2O(ConvertMmHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MmHg ,  PressureUnitEnum.PSIG   ) ,value => (ConvertHPaToPSI(ConvertMmHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.MmHg ,  PressureUnitEnum.Oz_In2 ) ,value => (ConvertHPaToOzIn2(ConvertMmHgToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InHg,   PressureUnitEnum.HPa    ),ConvertInHgToHPa  },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InHg,   PressureUnitEnum.KPa    ),value => (ConvertHPaToKPa  (ConvertInHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InHg,   PressureUnitEnum.MBar   ),value => (ConvertHPaToMBar (ConvertInHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InHg,   PressureUnitEnum.MmHg   ),value => (ConvertHPaToMmHg (ConvertInHgToHPa(value)))}, 
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InHg,   PressureUnitEnum.InH2O  ),value => (ConvertHPaToInH2O(ConvertInHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InHg,   PressureUnitEnum.PSIG   ),value => (ConvertHPaToPSI  (ConvertInHgToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InHg,   PressureUnitEnum.Oz_In2 ),value => (ConvertHPaToOzIn2(ConvertInHgToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InH2O,  PressureUnitEnum.HPa    ),ConvertInH2OToHPa },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InH2O,  PressureUnitEnum.KPa    ),value => (ConvertHPaToKPa  (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InH2O,  PressureUnitEnum.MBar   ),value => (ConvertHPaToMBar (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InH2O,  PressureUnitEnum.MmHg   ),value => (ConvertHPaToMmHg (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InH2O,  PressureUnitEnum.InHg   ),value => (ConvertHPaToInHg (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InH2O,  PressureUnitEnum.PSIG   ),value => (ConvertHPaToPSI  (ConvertInH2OToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.InH2O,  PressureUnitEnum.Oz_In2 ),value => (ConvertHPaToOzIn2(ConvertInH2OToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSIG,   PressureUnitEnum.HPa    ),ConvertPSIToHPa  },
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSIG,   PressureUnitEnum.KPa    ),value => (ConvertHPaToKPa (ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSIG,   PressureUnitEnum.MBar   ),value => (ConvertHPaToMBar(ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSIG,   PressureUnitEnum.MmHg   ),value => (ConvertHPaToMmHg(ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSIG,   PressureUnitEnum.InHg   ),value => (ConvertHPaToInHg(ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSIG,   PressureUnitEnum.InH2O  ),value => (ConvertHPaToInH2O(ConvertPSIToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.PSIG,   PressureUnitEnum.Oz_In2 ),value => (ConvertHPaToOzIn2(ConvertPSIToHPa(value)))},

            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.Oz_In2, PressureUnitEnum.HPa    ),ConvertOzIn2ToHPa},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.Oz_In2, PressureUnitEnum.KPa    ),value => (ConvertHPaToKPa (ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.Oz_In2, PressureUnitEnum.MBar   ),value => (ConvertHPaToMBar(ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.Oz_In2, PressureUnitEnum.MmHg   ),value => (ConvertHPaToMmHg(ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.Oz_In2, PressureUnitEnum.InHg   ),value => (ConvertHPaToInHg(ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.Oz_In2, PressureUnitEnum.InH2O  ),value => (ConvertHPaToInH2O(ConvertOzIn2ToHPa(value)))},
            {new Tuple<PressureUnitEnum, PressureUnitEnum>(PressureUnitEnum.Oz_In2, PressureUnitEnum.PSIG   ),value => (ConvertHPaToPSI(ConvertOzIn2ToHPa(value)))},
        };

        static float ConvertHPaToPSI    (float value) { return value * 0.01450377F; }
        static float ConvertHPaToInHg   (float value) { return value * 0.02953007F; }
        static float ConvertHPaToMBar   (float value) { return value * 1.0F;        }
        static float ConvertHPaToOzIn2  (float value) { return value * 0.23206030F; }
        static float ConvertHPaToMmHg   (float value) { return value * 0.75006160F; }
        static float ConvertHPaToInH2O  (float value) { return value * 0.40146290F; }
        static float ConvertHPaToKPa    (float value) { return value * 0.1F;        }


        static float ConvertPSIToHPa    (float value) { return value / 0.01450377F; }
        static float ConvertInHgToHPa   (float value) { return value / 0.02953007F; }
        static float ConvertMBarToHPa   (float value) { return value / 1.0F;        }
        static float ConvertOzIn2ToHPa  (float value) { return value / 0.2320603F; }
        static float ConvertMmHgToHPa   (float value) { return value / 0.7500616F; }
        static float ConvertInH2OToHPa  (float value) { return value / 0.4014629F; }
        static float ConvertKPaToHPa    (float value) { return value / 0.1F;        }



        #endregion

        public static float ConvertValue(float value, PressureUnitEnum from, PressureUnitEnum to)
        {
            if (from == to) return value;

            if (PRESS_TABLE.TryGetValue(new Tuple<PressureUnitEnum, PressureUnitEnum>(from, to),out ConvertMethod method))
            {
                return method(value);
            }
            throw new NotImplementedException();
        }

        public static float ConvertValue(float value, TemperatureUnitEnum from, TemperatureUnitEnum to, bool difference)
        {
            if (from == to) return value;

            if ((difference ? D_TEMP_TABLE : I_TEMP_TABLE).TryGetValue(new Tuple<TemperatureUnitEnum, TemperatureUnitEnum>(from, to), out ConvertMethod method))
            {
                return method(value);
            }
            throw new NotImplementedException();
        }

        public static float ConvertValue(float value, TemperatureUnitEnum from, TemperatureUnitEnum to) => ConvertValue(value, from, to, false);
    }
}
