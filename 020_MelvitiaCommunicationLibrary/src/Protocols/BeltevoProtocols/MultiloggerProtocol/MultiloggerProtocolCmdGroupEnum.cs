/*
 * Lists command groups of the multilogger protocol; members take default values 0 through 5.
 */
namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    public enum MultiloggerProtocolCmdGroupEnum
    {
        Standard,
        StandardWriteCO2,
        EraseDataMemory,
        QuickEraseWholeDataMemory,
        NodePingCmdGroup,
        CmdGroup3
    }
}
