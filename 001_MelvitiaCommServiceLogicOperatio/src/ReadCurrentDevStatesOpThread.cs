/*
 * Reads the device's current states with one command (code 0x20 at address zero) and returns them
 * together with the response of the last StartComm. ReadCurrentDevStates is public and static and
 * takes the command factory and the wait routine as delegates, so it can run inside another
 * operation's command flow. Body passes its own base-class methods for both.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Logic.OperationThreads.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    class ReadCurrentDevStatesOpThread : MultiloggerOpThread
    {
        public ReadCurrentDevStatesOpThread(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        protected override string GetThreadName() { return "ReadCurrentDevStates"; }
        protected override bool CanOpRequestDataBeNull() { return true; }


        protected override void Body()
        {
            MultiloggerReadCurrentDevStatesResponseData responseData;
            // read current dev states
            if (ReadCurrentDevStates(WaitUntilCmdDoneWithSetErrorToOperation, CreateCmdExpectedSameCmdCodeAndSubAddressInResponse,
                        out responseData, true)
                ) return;

            // Attaches the last StartComm response, an inherited member, to the reply so the
            // client gets both in one result.
            responseData.PingResponseData = LastStartCommResponseData;

            SetOpSuccDone(responseData);
        }

        /// <summary>
        /// Returns true when the command did not complete, leaving responseData null. Returns false
        /// once responseData has been built from the response packet's data. setOpToDone is only
        /// passed on to the wait delegate.
        /// </summary>
        public static bool ReadCurrentDevStates(WaitUntilCmdDoneWithSetErrorToOperationDelegate waitUntilCmdDoneWithSetErrorToOperation,
                    CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate createCmdNoData,
                    out MultiloggerReadCurrentDevStatesResponseData responseData, bool setOpToDone)
        {
            responseData = null;
            // prepare cmd
            Command cmd = createCmdNoData(0x20, Consts.ADDRESS_ZERO, 0x1A);
            // wait until cmd done
            if (waitUntilCmdDoneWithSetErrorToOperation(cmd, setOpToDone)) return true;

            // Response is cast to MultiloggerProtocolResponse, so the command factory must produce
            // commands answered by that type.
            responseData = new MultiloggerReadCurrentDevStatesResponseData(((MultiloggerProtocolResponse)cmd.Response).Packet.Data);

            return false;
        }
    }
}
