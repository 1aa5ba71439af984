/*
 * Values run from 0 upward by one in declared order, so inserting a member shifts every value
 * after it.
 */
namespace Melvitia.CommunicationLibraryCommon.Protocols
{
    /// <summary>
    /// Protocol spoken with the device
    /// </summary>
    public enum ProtocolTypesEnum
    {
        Multilogger = 0,

        RSLogger,

        Commeter,

        XPortFlash,

        ULogger,

        MspBootloader,

        SgxSensor,

        LoraSensor,

        FlashMonitor,

        WebSensor2
    }
}
