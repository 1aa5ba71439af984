/*
 * Sends one device command (code 0x1D) whose data depends on the request's switch, and marks the
 * operation successful once the device answers. Body turns the switch into a four-byte first data
 * block and builds a two-byte second block. It hands both to the base class's command helper and
 * waits for the command to finish.
 */
using System;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public class ClearCounterAndMinMaxValuesThd : MultiloggerOpThread
    {
        public ClearCounterAndMinMaxValuesThd(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        // properties
        private MultiloggerClearCounterAndMinMaxValuesRequestData RequestData { get { return (MultiloggerClearCounterAndMinMaxValuesRequestData)requestData; } }

        // methods
        protected override Type GetOpRequestDataType() { return typeof(MultiloggerClearCounterAndMinMaxValuesRequestData); }
        protected override string GetThreadName() { return "ClearCounterAndMinMaxValues"; }
        protected override void Body()
        {
            Command cmd;
            byte[] responseBytes1 = null;
            // The switch becomes a four-byte value: 0 for ClearCounter and 1 for
            // ClearMinMaxValues. Any other enum value throws before a command is built.
            switch (RequestData.Switch) {
                case ClearCounterAndMinMaxSwitchEnum.ClearCounter:
                    responseBytes1 = new byte[] { 0x00, 0x00, 0x00, 0x00 };
                    break;
                case ClearCounterAndMinMaxSwitchEnum.ClearMinMaxValues:
                    responseBytes1 = new byte[] { 0x00, 0x00, 0x00, 0x01 };
                    break;
                default:
                    throw new InvalidOperationException("ClearCounterAndMinMaxValuesThd.Body: unexpected RequestData.Switch value");
            }
            // For ClearCounter this block stays two zero bytes; for ClearMinMaxValues it carries
            // the channel mask with its byte order reversed.
            var responseBytes2 = new byte[2];
            if (RequestData.Switch == ClearCounterAndMinMaxSwitchEnum.ClearMinMaxValues)
            {
                RequestData.ClearMinMaxChannelsMask.CopyTo(responseBytes2, 0);
                Array.Reverse(responseBytes2);
            }
            // prepare cmd
            cmd = CreateCmdForOkResponse(0x1D, responseBytes1, responseBytes2);
            // A true result means the command did not complete, so Body leaves without reporting
            // success.
            if (WaitUntilCmdDoneWithSetErrorToOperation(cmd)) return;

            SetOpSuccDone();
        }
    }
}
