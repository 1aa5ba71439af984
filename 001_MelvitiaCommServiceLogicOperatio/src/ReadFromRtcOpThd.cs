/*
 * Reads the device's RTC area with one command (code 0x13 at ADDRESS_RTC) and returns the parsed
 * result as the operation's response. ReadFromRtc is public and static with the command factory
 * and wait routine passed in as delegates, and Body supplies its own base-class methods.
 */
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public class ReadFromRtcOpThd : MultiloggerOpThread
    {
        public ReadFromRtcOpThd(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        protected override bool CanOpRequestDataBeNull() { return true; }

        protected override void Body()
        {
            MultiloggerReadFromRtcResponseData responseData;
            // New read from RTC
            if (ReadFromRtc(CreateCmdExpectedSameCmdCodeAndSubAddressInResponse, WaitUntilCmdDoneWithSetErrorToOperation, true, out responseData)
                ) return;
            SetOpSuccDone(responseData);
        }
        protected override string GetThreadName() { return "MultiloggerReadFromRtc"; }

        /// <summary>
        /// Returns true when the command did not complete, leaving responseData null. Returns false
        /// after building responseData from the response packet's data. setOpToDone is handed to
        /// the wait delegate unchanged.
        /// </summary>
        public static bool ReadFromRtc(
                CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate createCmd,
                WaitUntilCmdDoneWithSetErrorToOperationDelegate waitUntilCmdDone, bool setOpToDone, out MultiloggerReadFromRtcResponseData responseData
            )
        {
            responseData = null;

            // prepare cmd
            Command cmd = createCmd(0x13, Consts.ADDRESS_RTC, 0x10);
            // wait until cmd done
            if (waitUntilCmdDone(cmd, setOpToDone)) return true;

            responseData = new MultiloggerReadFromRtcResponseData(((MultiloggerProtocolResponse)cmd.Response).Packet.Data);

            return false;
        }
    }
}
