/*
 * Sends one device command (code 0x19) carrying a mode value chosen by the request's switch and
 * the request's pin, and marks the operation successful once the device answers.
 */
using System;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public class DeactAlarmsThd : MultiloggerOpThread
    {
        public DeactAlarmsThd(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        // properties
        private MultiloggerDeactAlarmsRequestData RequestData { get { return (MultiloggerDeactAlarmsRequestData)requestData; } }

        // methods
        protected override Type GetOpRequestDataType() { return typeof(MultiloggerDeactAlarmsRequestData); }
        protected override string GetThreadName() { return "DeactAlarms"; }
        protected override void Body()
        {
            Command cmd;
            byte[] responseBytes1 = null;
            // Mute maps to the four-byte value 0 and EraseAlarmsMem to 1; an unknown switch value
            // throws before anything is sent.
            switch (RequestData.Switch)
            {
                case DeactAlarmSwitchEnum.Mute:
                    responseBytes1 = new byte[] { 0x00, 0x00, 0x00, 0x00 };
                    break;
                case DeactAlarmSwitchEnum.EraseAlarmsMem:
                    responseBytes1 = new byte[] { 0x00, 0x00, 0x00, 0x01 };
                    break;
                default:
                    throw new InvalidOperationException("DeactAlarmsThd.Body: unexpected RequestData.Switch value");
            }
            // The pin goes into the second data block, most significant byte first whatever the
            // host's byte order.
            var responseBytes2 = BitConverter.GetBytes(RequestData.Pin);
            if (BitConverter.IsLittleEndian) Array.Reverse(responseBytes2); // convert to network endian (big endian)
            // prepare cmd
            cmd = CreateCmdForOkResponse(0x19, responseBytes1, responseBytes2);
            // A true result means the command did not complete, so success is never set in that
            // case.
            if (WaitUntilCmdDoneWithSetErrorToOperation(cmd)) return;

            SetOpSuccDone();
        }
    }
}
