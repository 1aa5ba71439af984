/*
 * Reads the device's current measured data with one command (code 0x11 at address zero) and
 * returns it as the operation's result. ReadCurrentMeasuredData is public and static and receives
 * the command factory and the wait routine as delegates, so other operations can call it with
 * their own. Body passes its base-class methods and asks the wait to set the operation to done on
 * failure.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Logic.OperationThreads.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    class ReadCurrentMeasuredDataOpThread : MultiloggerOpThread
    {
        public ReadCurrentMeasuredDataOpThread(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        protected override bool CanOpRequestDataBeNull() { return true; }
        protected override string GetThreadName() { return "ReadCurrentMeasuredData"; }


        protected override void Body()
        {
            MultiloggerReadCurrentMeasuredDataResponseData responseData;
            // Read CurrentMeasuredData
            if (ReadCurrentMeasuredData(WaitUntilCmdDoneWithSetErrorToOperation, CreateCmdExpectedSameCmdCodeAndSubAddressInResponse,
                        out responseData, true)
                ) return;

            SetOpSuccDone(responseData);
        }

        /// <summary>
        /// Returns true when the command did not complete, with responseData left null. Returns
        /// false after parsing the response packet's data into responseData.
        /// </summary>
        public static bool ReadCurrentMeasuredData(WaitUntilCmdDoneWithSetErrorToOperationDelegate waitUntilCmdDoneWithSetErrorToOperation,
            CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate createCmdNoData,
            out MultiloggerReadCurrentMeasuredDataResponseData responseData, bool setOpToDone)
        {
            responseData = null;

            // prepare cmd
            Command cmd = createCmdNoData(0x11, Consts.ADDRESS_ZERO, 0xD5);
            // wait until cmd done
            if (waitUntilCmdDoneWithSetErrorToOperation(cmd, setOpToDone)) return true;

            // The parsed object is built straight from the raw packet data; no length check
            // happens here.
            responseData = new MultiloggerReadCurrentMeasuredDataResponseData(((MultiloggerProtocolResponse)cmd.Response).Packet.Data);

            return false;
        }
    }
}
