// Stand-in for the device-configuration JSON transfer library, which is not in the repo and not served:
// the device series that 041 (Converters/CC_CV_Converters/SerieConvert) converts to.
namespace TransferJSONProtocolLibrary.DataTypes
{
    public enum DevSeriesEnum
    {
        Undef,
        Sigfox,
        ULogger,
        Wifi
    }
}
