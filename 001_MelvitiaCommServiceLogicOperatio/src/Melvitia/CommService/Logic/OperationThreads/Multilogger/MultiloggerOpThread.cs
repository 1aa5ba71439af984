/*
 * Base of the Multilogger operation threads: the start of communication (ping, with the check of
 * the serial number and of the device's setup activity) and the commands of the Multilogger
 * protocol. A command's response is checked against the expected command code, sub-address and
 * data length; "OK" commands expect the device's OK reply (0x10, two data bytes).
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Exceptions;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public abstract class MultiloggerOpThread : OpThreadBase
    {
        /// <summary>
        /// Sender of the requests (the PC)
        /// </summary>
        protected const byte REQUEST_SENDER = 0x00;
        private const byte CMD_START_COMM = 0x01;
        protected const byte CMD_SET_SETUP_ACT = 0x1C;
        private const byte OK_RESPONSE_CMD_CODE = 0x10;
        private const int OK_RESPONSE_DATA_LENGTH = 2;

        protected MultiloggerOpThread(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        /// <summary>
        /// The ping of the last start of communication
        /// </summary>
        public MultiloggerPingResponseData LastStartCommResponseData { get; private set; }

        public MultiloggerPingResponseData GetLastStartCommResponseData()
        {
            return LastStartCommResponseData;
        }

        /// <summary>
        /// Pings the device. The operation fails when another device answers than the serial number
        /// of the DeviceIdent names (unless the request asks to skip that check, or the serial number
        /// is not known yet: -1, as DataLink asks who connected) and, with
        /// checkSetupActIsRegular, when a setup is active on the device.
        /// </summary>
        protected override bool StartComm(bool checkSetupActIsRegular = true)
        {
            Command cmd = new Command(OperationId, DeviceIdent,
                new MultiloggerProtocolRequest(REQUEST_SENDER, CMD_START_COMM, Consts.ADDRESS_ZERO, Consts.DATA_EMPTY, MultiloggerProtocolCmdGroupEnum.NodePingCmdGroup),
                new MultiloggerProtocolResponse());
            EnterExpectedResponseParsToCmd(cmd, CMD_START_COMM, Consts.ADDRESS_ZERO, MultiloggerPingResponseData.DATA_LENGTH);
            if (WaitUntilCmdDoneWithSetErrorToOperation(cmd))
                return true;

            LastStartCommResponseData = new MultiloggerPingResponseData(((MultiloggerProtocolResponse)cmd.Response).Packet.Data);

            bool snCheckSkip = requestData != null && requestData.StartCommSNCheckSkipRequested;
            if (!snCheckSkip && DeviceIdent.SerialNumber.HasValue && DeviceIdent.SerialNumber.Value >= 0 && DeviceIdent.SerialNumber.Value != LastStartCommResponseData.SerialNumber)
            {
                SetOpFailed(DevCommException.Create(string.Format("Expected serial number {0}, the device answered {1}.", DeviceIdent.SerialNumber.Value, LastStartCommResponseData.SerialNumber),
                    DevCommErrorEnum.StartOfCommunicationDetectedDifferentDeviceThenExpected));
                return true;
            }

            if (checkSetupActIsRegular && LastStartCommResponseData.WhatSetupActSays != CommunicationLibraryCommon.Protocols.BeltevoProtocols.SetupActEnum.NoneInProgress)
            {
                SetOpFailed(DevCommException.Create(MultiloggerPingResponseData.SetupActEnumToOperationErrorEnum(LastStartCommResponseData.WhatSetupActSays)));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the device's setup activity (command 0x1C)
        /// </summary>
        protected bool SetSetupAct(int setupAct, bool setOpToDone)
        {
            Command cmd = CreateCmdForOkResponse(CMD_SET_SETUP_ACT, Consts.ADDRESS_ZERO, new byte[] { (byte)setupAct });
            return WaitUntilCmdDoneWithSetErrorToOperation(cmd, setOpToDone);
        }

        #region Commands
        protected Command CreateCmdForOkResponse(byte commandCode)
        {
            return CreateCmdForOkResponse(commandCode, Consts.ADDRESS_ZERO, Consts.DATA_EMPTY);
        }

        protected Command CreateCmdForOkResponse(byte commandCode, byte[] subAddress, byte[] data)
        {
            return CreateCmdForOkResponse(commandCode, subAddress, data, MultiloggerProtocolCmdGroupEnum.Standard);
        }

        protected Command CreateCmdForOkResponse(byte commandCode, byte[] subAddress, byte[] data, MultiloggerProtocolCmdGroupEnum cmdGroup)
        {
            Command cmd = new Command(OperationId, DeviceIdent,
                new MultiloggerProtocolRequest(REQUEST_SENDER, commandCode, subAddress, data, cmdGroup),
                new MultiloggerProtocolResponse());
            EnterExpectedResponseParsToCmd(cmd, OK_RESPONSE_CMD_CODE, Consts.ADDRESS_ZERO, OK_RESPONSE_DATA_LENGTH);
            return cmd;
        }

        protected Command CreateCmdExpectedSameCmdCodeAndSubAddressInResponse(byte commandCode, byte[] subAddress, int expectedResponseDataLength)
        {
            return CreateCmdExpectedSameCmdCodeAndSubAddressInResponse(commandCode, subAddress, Consts.DATA_EMPTY, expectedResponseDataLength);
        }

        protected Command CreateCmdExpectedSameCmdCodeAndSubAddressInResponse(byte commandCode, byte[] subAddress, byte[] data, int expectedResponseDataLength)
        {
            Command cmd = new Command(OperationId, DeviceIdent,
                new MultiloggerProtocolRequest(REQUEST_SENDER, commandCode, subAddress, data, MultiloggerProtocolCmdGroupEnum.Standard),
                new MultiloggerProtocolResponse());
            EnterExpectedResponseParsToCmd(cmd, commandCode, subAddress, expectedResponseDataLength);
            return cmd;
        }

        public static void EnterExpectedResponseParsToCmd(Command cmd, int expectedCmdCode, byte[] expectedSubAddress, int expectedDataLength)
        {
            MultiloggerProtocolResponse response = (MultiloggerProtocolResponse)cmd.Response;
            response.ExpectedCmdCode = (byte)expectedCmdCode;
            response.ExpectedSubAddress = expectedSubAddress;
            response.ExpectedDataLength = expectedDataLength;
        }

        /// <summary>
        /// Waits for the command; when it failed, its error becomes the operation's. True when the
        /// operation is to stop (the command failed, or the operation was terminated).
        /// </summary>
        protected bool WaitUntilCmdDoneWithSetErrorToOperation(Command cmd, bool setOpToDone = true)
        {
            if (WaitUntilCmdDone(cmd))
                return true;
            if (!cmd.SuccDone)
            {
                SetOpFailed(cmd.Exception, setOpToDone);
                return true;
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Ping (and who connected): the answer of the start of communication
    /// </summary>
    public class PingOpThread : MultiloggerOpThread
    {
        public PingOpThread(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        protected override bool CanOpRequestDataBeNull() { return true; }

        protected override string GetThreadName() { return "MultiloggerPing"; }

        protected override void Body()
        {
            SetOpSuccDone(LastStartCommResponseData);
        }
    }
}
