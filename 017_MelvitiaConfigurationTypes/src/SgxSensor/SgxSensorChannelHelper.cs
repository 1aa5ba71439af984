using System.Collections.Generic;
using Melvitia.Types;

namespace Melvitia.Configuration.Types.SgxSensor
{
    /// <summary>
    /// Funkcie umoznujuce ziskanie informacii o kanali.
    /// Kanal sa urcuje na zaklade producnych cislo pristroja
    /// a cislo kanala.
    /// </summary>
    public static class SgxSensorChannelHelper
    {
        /// <summary>
        /// Zoznam dodávaných typov zariadení s vypísanými typmi kanálov.
        /// Max. počet kanálov je 4
        /// </summary>
        private static readonly Dictionary<SgxSensorDevices, SgxSensorChannelTypeEnum[]> chantypematrix = new Dictionary<SgxSensorDevices, SgxSensorChannelTypeEnum[]>()
        {
            //Kod, kummulat.CHD
            {SgxSensorDevices.ST110,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none } },                     //1300, 0x01
            {SgxSensorDevices.BTH100lbc,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTExtPt1000 } }, //1301, 0x02 //lbc = LowBatterry Con
            {SgxSensorDevices.LTB100,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.humidityRHInt, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.dewpoint } },          //1302, 0x03
            {SgxSensorDevices.StxD29,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTExtDigi, SgxSensorChannelTypeEnum.humidityRHExtDigi, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.dewpoint } },    //1303, 0x04
            {SgxSensorDevices.LTG150,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.humidityRHInt, SgxSensorChannelTypeEnum.co2Int, SgxSensorChannelTypeEnum.dewpoint } },        //1304, 0x05
            {SgxSensorDevices.ST130,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.co2Int, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none } },                                //1305, 0x06
            {SgxSensorDevices.StxD300F,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTExtDigi, SgxSensorChannelTypeEnum.humidityRHExtDigi, SgxSensorChannelTypeEnum.pressure, SgxSensorChannelTypeEnum.dewpoint } },    //1306, 0x07
            {SgxSensorDevices.B80101Pt1000,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.binar, SgxSensorChannelTypeEnum.binar } },   //1307, 0x08
            { SgxSensorDevices.LDB200x,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.humidityRHInt, SgxSensorChannelTypeEnum.pressure, SgxSensorChannelTypeEnum.dewpoint } },       //1308, 0x09
            {SgxSensorDevices.STDUOPt1000,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none } },                 //1309, 0x0A
            {SgxSensorDevices.STDUOD202,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.binar, SgxSensorChannelTypeEnum.binar, SgxSensorChannelTypeEnum.none } },                  //1310, 0x0B
            {SgxSensorDevices.STDUODbinar,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.none } },//1311, 0x0C // + binarny vstup
            {SgxSensorDevices.STP130,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.co2Int, SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none } },                   //1312, 0x0D
            {SgxSensorDevices.STPt130,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.co2Ext, SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.pressure, SgxSensorChannelTypeEnum.none } },                 //1313, 0x0E
            {SgxSensorDevices.MuxPt1000,  new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTExtPt1000 } }, //1314, 0x0F
            {SgxSensorDevices.SMG1, new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.msgCount, SgxSensorChannelTypeEnum.msgNo, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none } },                                             //1315, 0x10
            {SgxSensorDevices.STD14T, new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none } },                                //1316, 0x11
            {SgxSensorDevices.ST14H, new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.humidityRHInt, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.dewpoint } },                     //1317, 0x12
            {SgxSensorDevices.StxD31RHlbc, new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTExtDigi, SgxSensorChannelTypeEnum.humidityRHExtDigi, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.dewpoint } },           //1318, 0x13
            {SgxSensorDevices.HTG1Pt1000lbc, new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTExtPt1000, SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.none } },//1319, 0x14
            {SgxSensorDevices.STP110, new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.voltage, SgxSensorChannelTypeEnum.none, SgxSensorChannelTypeEnum.none } },
            {SgxSensorDevices.Sted1, new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.thermocouple, SgxSensorChannelTypeEnum.thermocouple, SgxSensorChannelTypeEnum.thermocouple, SgxSensorChannelTypeEnum.temperatureTInt } },
            {SgxSensorDevices.CPC1B, new SgxSensorChannelTypeEnum[] { SgxSensorChannelTypeEnum.counterAbs, SgxSensorChannelTypeEnum.counterRel, SgxSensorChannelTypeEnum.temperatureTInt, SgxSensorChannelTypeEnum.counterRelMax } }
        };

        /// <summary>
        /// Funkcia na nastavenie typu kanala pouzitim typu zariadenia a kanalu.
        /// </summary>
        /// <param name="aKind">Kod zariadenia</param>
        /// <param name="aChanNo">Cislo kanala (1-4)</param>
        /// <returns>Typ kanalu</returns>
        public static SgxSensorChannelTypeEnum GetChannelType(int aKind, int aChanNo)
        {

            // An unknown device code or a channel number outside 1..4 falls through to none
            // instead of throwing; the range check keeps the index inside the four-element rows of
            // the table.
            if ((chantypematrix.ContainsKey((SgxSensorDevices)aKind)) && (aChanNo > 0 && aChanNo < 5))
            {
                SgxSensorChannelTypeEnum[] vChannelTypes;

                // TryGetValue repeats the ContainsKey test, so the lookup can't throw even if the
                // key check above is changed.
                if (chantypematrix.TryGetValue((SgxSensorDevices)aKind, out vChannelTypes))
                    return vChannelTypes[aChanNo - 1];
            }

            // Channels not present on a model are also stored as none in the table, so callers
            // can't tell an unused slot from an unknown device by this result alone.
            return SgxSensorChannelTypeEnum.none;
        }

        /// <summary>
        /// Funkcia na ziskanie jednotky pre pouzity kanal.
        /// </summary>
        /// <param name="aChanType">Typ kanalu.</param>
        /// <returns>Jednotka v ktorej je reprezentovana hodnota.</returns>
        public static string GetChannelUnit(SgxSensorChannelTypeEnum aChanType)
        {
            // co2Ext shares the "%" unit with humidity, while co2Int reports "ppm"; the two CO2
            // channel types differ in both unit and scale.
            switch (aChanType)
            {
                case SgxSensorChannelTypeEnum.temperatureTInt:
                case SgxSensorChannelTypeEnum.temperatureTExtDigi:
                case SgxSensorChannelTypeEnum.temperatureTExtPt1000:
                case SgxSensorChannelTypeEnum.dewpoint:
                case SgxSensorChannelTypeEnum.thermocouple:
                    return "°C";

                case SgxSensorChannelTypeEnum.humidityRHInt:
                case SgxSensorChannelTypeEnum.humidityRHExtDigi:
                case SgxSensorChannelTypeEnum.co2Ext:
                    return "%";
                case SgxSensorChannelTypeEnum.pressure:
                    return "hPa";
                case SgxSensorChannelTypeEnum.co2Int:
                    return "ppm";

                case SgxSensorChannelTypeEnum.voltage:
                    return "V";

                // Binary and counter channels have no unit; the empty string is also returned for
                // none, msgCount, msgNo and any type not listed here.
                case SgxSensorChannelTypeEnum.binar:
                case SgxSensorChannelTypeEnum.counterAbs:
                case SgxSensorChannelTypeEnum.counterRel:
                case SgxSensorChannelTypeEnum.counterRelMax:
                default:
                    return "";
            }
        }

        /// <summary>
        /// Funkcia vracia formát ukladania jednotiek v závislosti od nastaveného typu - koefICIENT 1 10 100 1000 (desatinné miesta ukladania).
        /// </summary>
        /// <param name="aChanType">Typ kanálu</param>
        /// <returns>Formát dát</returns>
        public static int GetChannelValuesFormat(SgxSensorChannelTypeEnum aChanType)
        {
            // The result is the divisor between the stored integer and the shown value, e.g. a
            // stored 235 with format 10 is 23.5, and with format 1000 a stored 1234 is 1.234.
            switch (aChanType)
            {
                case SgxSensorChannelTypeEnum.co2Int:
                case SgxSensorChannelTypeEnum.counterAbs:
                case SgxSensorChannelTypeEnum.counterRel:
                case SgxSensorChannelTypeEnum.counterRelMax:
                    return 1;

                case SgxSensorChannelTypeEnum.co2Ext:
                case SgxSensorChannelTypeEnum.voltage:
                    return 1000;


                // Every type not listed, including temperature, humidity, pressure and dewpoint,
                // uses one decimal place.
                default:
                    return 10;
            }
        }

        /// <summary>
        /// Funkcia vracia počet desatínných miest pre hodnotu z daného kanálu v závislosti od nastaveného formátu intensity.
        /// </summary>
        /// <param name="aValuesFormat">Formát </param>
        /// <returns>Počet desatinných miest pre hodnotu alebo odpovedajúce rozlíšenie.</returns>
        /// <remarks>
        /// Funkcia vracia počet desatinných miest alebo vracia na základe daného formátu konverzný faktor pre prevod medzi hodnotou,
        /// a jej zobrazením.
        /// </remarks>
        public static byte GetChannelDecimals(int aValuesFormat)
        {
            // Maps a divisor from GetChannelValuesFormat to its decimal count, e.g. 100 gives 2;
            // any other value, including 0 or a negative one, gives 1.
            switch (aValuesFormat)
            {
                case 1:
                    return 0;
                case 10:
                    return 1;
                case 100:
                    return 2;
                case 1000:
                    return 3;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// Metoda vracia zoznam textov pre stavy binárneho vstupu.
        /// </summary>
        public static Dictionary<byte, string> GetBinarStatesRange()
        {
            // A new dictionary is built on every call, so callers can change their copy without
            // affecting others; the keys 0..25 are the byte codes stored in BinarStateHi and
            // BinarStateLo.
            return new Dictionary<byte, string>()
            {
                {0, "ON"},
                {1, "OFF"},
                {2, "OPEN"},
                {3, "CLOSE"},
                {4, "0"},
                {5, "1"},
                {6, "L"},
                {7, "H"},
                {8, "Lo"},
                {9, "Hi"},
                {10, "RUN"},
                {11, "STOP"},
                {12, "HEAT"},
                {13, "HALT"},
                {14, "COOL"},
                {15, "LAMP"},
                {16, "SPIN"},
                {17, "AIR"},
                {18, "FAIL"},
                {19, "FILL"},
                {20, "FULL"},
                {21, "EMPTY"},
                {22, "DONE"},
                {23, "TURN"},
                {24, "DRY"},
                {25, "ALARM"}

            };
        }

        /// <summary>
        /// Metoda kontroluje parametre danej korelácie, ktoré sa dajú upravit pri vypnutom meraní, u kanálu T.1, RH.1, T.PT, CO2.NP1000, CO2.NPE, CO2.MUX 
        /// a zisťuje či daný kaná sa dá korigovať - Device adjustment
        /// </summary>
        /// <param name="channelType">ChannelType</param>
        /// <param name="thermocoupleType">Typ tem. cchlanu - iba u thermocouple</param>
        /// <returns>CFalse - nemôže sa upraviť, True - dá sa upravit pri vypnutom merani</returns>
        public static bool IsChannelDeviceAdjustment(SgxSensorChannelTypeEnum channelType, byte? thermocoupleType)
        {

            // A thermocouple channel can be adjusted only when its type code is 1; a missing type
            // means it cannot be adjusted.
            if (channelType == SgxSensorChannelTypeEnum.thermocouple)
            {
                if (!thermocoupleType.HasValue)
                    return false;

                return thermocoupleType.Value == 1;
            }


            // The external digital humidity and temperature channels are absent here; they are
            // covered by IsChannelSondAdjustment instead.
            return channelType == SgxSensorChannelTypeEnum.co2Ext ||
                   channelType == SgxSensorChannelTypeEnum.co2Int ||
                   channelType == SgxSensorChannelTypeEnum.humidityRHInt ||
                   channelType == SgxSensorChannelTypeEnum.pressure ||
                   channelType == SgxSensorChannelTypeEnum.temperatureTInt ||
                   channelType == SgxSensorChannelTypeEnum.temperatureTExtPt1000;
        }
        /// <summary>
        /// Metoda kontroluje parametre danej korelacie ( offset a gain) u kanála RH.N, T.N, ktore sa dajú upraviť
        /// pri nameranej sonde - Sonda adjustment
        /// </summary>
        /// <param name="channelType">Typ kanála</param>
        /// <returns>False - nemôže sa upraviť, True - dá sa upravit pri pripojenej sonde</returns>
        public static bool IsChannelSondAdjustment(SgxSensorChannelTypeEnum channelType)
        {
            return channelType == SgxSensorChannelTypeEnum.humidityRHExtDigi || channelType == SgxSensorChannelTypeEnum.temperatureTExtDigi;
        }
        /// <summary>
        /// Metoda kontroluje parametre danej korelacie ( offset a gain) u kanála T.ext v Ohmoch, ktore sa dajú upraviť
        /// pri nameranej RES hrote - Ext Res adjustment
        /// </summary>
        /// <param name="channelType">Typ kanála</param>
        /// <returns>False - nemôže sa upraviť, True - dá sa upravit pri pripojenej RES hrote</returns>
        public static bool IsChannelResistentAdjustment(SgxSensorChannelTypeEnum channelType)
        {
            return channelType == SgxSensorChannelTypeEnum.temperatureTExtPt1000;
        }
        /// <summary>
        /// Funkcia overuje, či je zariadenie známe.
        /// </summary>
        /// <param name="aKind">Kod zariadenia</param>
        /// <returns>True, pokud je zariadenie známe.</returns>
        public static bool IsKnownKind(int aKind)
        {
            // Only the presence of the key in the table is checked, so an int that casts to an
            // enum member missing from the table counts as unknown.
            return chantypematrix.ContainsKey((SgxSensorDevices) aKind);
        }

        /// <summary>
        /// Alarm delay codes of the sensor.
        /// </summary>
        public enum SensorAlarmDelay : byte
        {
            Immediately,
            min_1,
            min_5,
            min_30,
        }

        /// <summary>
        /// Message sending interval codes of the sensor.
        /// </summary>
        public enum SensorBtTxInterval : byte
        {
            minutes10,
            minutes15,
            minutes30,
            hour1,
            hours3,
            hours6,
            hours12,
            hours24,
        }
    }
}
