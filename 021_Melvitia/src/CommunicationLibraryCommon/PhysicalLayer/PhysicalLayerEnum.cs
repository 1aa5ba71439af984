namespace Melvitia.CommunicationLibraryCommon.PhysicalLayer
{
    /// <summary>
    /// Physical layer (interface) over which the device is reached
    /// </summary>
    public enum PhysicalLayerEnum
    {
        SerialPort = 0,

        Ftdid,

        TCPIP,

        UDP,

        UsbHID
    }
}
