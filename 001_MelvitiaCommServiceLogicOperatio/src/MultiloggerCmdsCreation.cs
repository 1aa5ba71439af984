/*
 * Delegate types for the command factories of an operation thread, so static helpers such as
 * WriteToRtcOpThd.WriteToRtc can take a thread's command-building methods as parameters; each
 * builds a Command from a command code and a sub-address.
 */
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public delegate Command CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupDelegate(byte commandCode, byte[] subAddress, byte[] data,
        int expectedResponseDataLength);
    public delegate Command CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate(byte commandCode, byte[] subAddress,
        int expectedResponseDataLength);
    public delegate Command CreateCmdForOkResponseDelegate(byte commandCode, byte[] subAddress, byte[] data);
}
