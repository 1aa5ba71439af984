namespace Melvitia.CommService.Common.Common
{
    /// <summary>
    /// Represents the response object that will be returned to the requesting source.  
    /// </summary>
    public interface IReadRTCResponse
    {
        byte[] data{ get; set; }
        bool ValidDtDevice { get; set; }
        string ErrMsgForInvalidDtDevice { get; set; }
        bool LowVoltageDetect { get; set; }
        System.DateTime DtDevice { get; set; }
        System.DateTime DtCommService { get; set; }
        byte MinuteAlarm { get; set; }
        byte HourAlarm { get; set; }
        byte DayAlarm { get; set; }
    }
}
