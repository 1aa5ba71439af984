/*
 * Converts a pressure value between units by looking up each unit code's factor in a table and
 * scaling by their ratio.
 */
using System;

namespace EvdaVan.ConvertUtils
{
    public class MultiloggerConvertPressure
    {
        private static Double[] MultiloggerConstantPressure = 
        { 				
            1,
            0.1,
            1,
            0.75006158,
            0.02953007,
            0.4014629,
            0.01450377,
            0.2320603
        };

        public static double ConvertPressure(byte oldU, byte newU, double oldV)
        {            
            // Unit codes above 7 throw IndexOutOfRangeException.
            double _oldU = MultiloggerConstantPressure[oldU];
            double _newU = MultiloggerConstantPressure[newU];

            // With oldU 0 and newU 1, the factors are 1 and 0.1, so 50 becomes 5.
            return oldV * (_newU / _oldU);
        }
    }
}
