namespace Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol
{
    /// <summary>
    /// Job of XPort flash request
    /// </summary>
    public enum Job
    {
        Read,

        Write,

        Reset
    }

    /// <summary>
    /// Flash area of XPort setup; the value is the area number
    /// </summary>
    public enum AreaEnum
    {
        Area00 = 0,

        Area02 = 2,

        Area04 = 4,

        Area05 = 5,

        Area06 = 6
    }

    /// <summary>
    /// XPort firmware version, selects the reset key
    /// </summary>
    public enum VersionEnum
    {
        Version1 = 0
    }
}
