using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using ConvertUtils = Melvitia.Utilities.Conversion.ConvertUtils;
using Melvitia.CommService.Common.Protocols.Cmds.Beltevo.Multilogger;
using Melvitia.Utilities.Strings;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public delegate Command CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupDelegate(byte commandCode, byte[] subAddress, byte[] data,
        int expectedResponseDataLength);
    public delegate Command CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate(byte commandCode, byte[] subAddress,
        int expectedResponseDataLength);
    public delegate Command CreateCmdForOkResponseDelegate(byte commandCode, byte[] subAddress, byte[] data);
}
