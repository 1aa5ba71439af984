/*
 * Enumerations for SgxSensor configurations: what a channel measures, the device kinds, the
 * measurement interval, the radio zone and the CO2 sensor range. Members carry their default
 * sequential values from 0, except the device kinds, which are numbered explicitly.
 */
namespace Melvitia.Configuration.Types.SgxSensor
{
    /// <summary>
    /// What an SgxSensor channel measures.
    /// </summary>
    public enum SgxSensorChannelTypeEnum
    {
        /// <summary>
        /// As the first member, none has the value 0, so an unset channel type reads as none.
        /// </summary>
        none,
        temperatureTInt,
        temperatureTExtPt1000,
        temperatureTExtDigi,
        humidityRHInt,
        humidityRHExtDigi,
        dewpoint,
        co2Int,
        co2Ext,
        pressure,
        binar,
        voltage,
        thermocouple,
        msgCount,
        msgNo,
        counterAbs,
        counterRel,
        counterRelMax,
        SeaLevelPressure,
    }

    /// <summary>
    /// SgxSensor device kinds (Configuration.Kind).
    /// </summary>
    public enum SgxSensorDevices
    {
        /// <summary>
        /// The 23 kinds run without a gap from 1300 to 1322, one value per member.
        /// </summary>
        ST110 = 1300,
        BTH100lbc = 1301,
        LTB100 = 1302,
        StxD29 = 1303,
        LTG150 = 1304,
        ST130 = 1305,
        StxD300F = 1306,
        B80101Pt1000 = 1307,
        LDB200x = 1308,
        STDUOPt1000 = 1309,
        STDUOD202 = 1310,
        STDUODbinar = 1311,
        STP130 = 1312,
        STPt130 = 1313,
        MuxPt1000 = 1314,
        SMG1 = 1315,
        STD14T = 1316,
        ST14H = 1317,
        StxD31RHlbc = 1318,
        HTG1Pt1000lbc = 1319,
        STP110 = 1320,
        Sted1 = 1321,
        CPC1B = 1322,
    }

    public enum SgxSensorMeasurementIntervalEnum
    {
        /// <summary>
        /// sec10 is 0 and min1 is 1, the same codes under which LoraSensorRangesModel's
        /// MeasurementIntervalList shows 10 seconds and 1 minute.
        /// </summary>
        sec10,
        min1,
    }

    /// <summary>
    /// Radio zone the sensor sends in.
    /// </summary>
    public enum SgxSensorZoneEnum
    {
        zoneEU,
    }

    /// <summary>
    /// Range of the CO2 sensor fitted.
    /// </summary>
    public enum SgxSensorCO2SensorTypeEnum
    {
        st2000ppm,
    }
}
