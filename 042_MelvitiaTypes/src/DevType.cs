namespace Melvitia.Types
{
    /// <summary>
    /// Device kinds the programs tell apart (device families, models with their own rules, and
    /// the licence categories Device and E).
    /// </summary>
    public enum DevType
    {
        Unknown,
        INVALID,
        Multilogger,
        MultilogerV2,
        ML4Bol5,
        XPORT_MULTILOGGER,
        RSLogger,
        RSLogger200,
        RSLogger300,
        RSLogger1EthG2,
        RSLoggerX1,
        RSLoggerPIEZO_RSLX150,
        ULogger,
        ULogger2,
        ULOGGER_OLD,
        Commeter,
        MS,
        MOISTURE,
        SgxSensor,
        SgxSensorMst,
        XPORT,
        MspBootLoader,
        WebSensor,
        WebSensor2,
        IAQ_SSNA_A,
        RF_GW_SLCD,
        BINARY,
        Melvitia,
        oldEcom300,
        GulfStreamLegacy,
        Turtle,
        GulfStream,
        OldCommLoRa,
        DL160,
        Device,
        E
    }
}
