/*
 * Sets the device's real-time clock from a device time captured earlier, then checks it by reading
 * the clock back. Body runs the static WriteToRtc on its own and finishes the operation itself.
 * WriteToRtc can also be called by other operation threads: it takes the thread's wait and
 * command-creation methods as delegates, plus a flag passed to every wait.
 */
using System;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.Exceptions;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using MultiloggerProtocol = Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public class WriteToRtcOpThd : MultiloggerOpThread
    {
        public WriteToRtcOpThd(uint operationId, CmdsTable cmdsTable, DeviceIdent device) 
            : base(operationId, cmdsTable, device)
        {
        }

        private MultiloggerWriteToRtcRequestData RequestData
        {
            get
            {
                return (MultiloggerWriteToRtcRequestData)requestData;
            }
        }

        protected override System.Type GetOpRequestDataType()
        {
            return typeof(Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerWriteToRtcRequestData);
        }

        protected override void Body()
        {
            // setOpToDone is true here because this thread owns the operation; success is set only
            // when no stop was signalled.
            if (WriteToRtc(RequestData, 
                 WaitUntilCmdDoneWithSetErrorToOperation,
                 CreateCmdExpectedSameCmdCodeAndSubAddressInResponse,
                 CreateCmdForOkResponse,
                 true))
                return;

            SetOpSuccDone();
        }

        protected override string GetThreadName()
        {
            return "WriteToRtc";
        }

        /// <summary>
        /// Writes the current device time to RTC chip
        /// </summary>
        /// <param name="requestData"></param>
        /// <param name="waitUntilCmdDoneWithSetErrorToOperation"></param>
        /// <param name="createCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate"></param>
        /// <param name="createCmdForOkResponseDelegate"></param>
        /// <param name="setOpToDone"></param>
        /// <returns></returns>
        public static bool WriteToRtc(MultiloggerWriteToRtcRequestData requestData,
            WaitUntilCmdDoneWithSetErrorToOperationDelegate waitUntilCmdDoneWithSetErrorToOperation,
            CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate createCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate,
            CreateCmdForOkResponseDelegate createCmdForOkResponseDelegate,
            bool setOpToDone
            )
        {
            // The 7-byte buffer is refilled by PrepareWriteRtcData on each try.
            byte[] writeRtcbuffer = new byte[7];
            //write RTC until new RTC shows time in acceptable tolerance range (+- 3 sec)
            int triesToWrite = 0;
            bool rtcWrittenCorrectly = false;
            while (triesToWrite < 3 && !rtcWrittenCorrectly)
            {
                // Projects the device time to now by adding the local time elapsed since the pair
                // was captured. Example: with DtDevice 20 s ahead of DtCommService and 5 s
                // elapsed, the time written is DtDevice plus 5 s, still 20 s ahead of the local
                // clock.
                DateTime dtNowFromDevice = requestData.DtDevice + (DateTime.Now - requestData.DtCommService);

                //write device datetime to device
                Melvitia.CommService.Logic.OperationThreads.Common.WriteRTCHelper.PrepareWriteRtcData(dtNowFromDevice, writeRtcbuffer);
                Command cmdWriteRtc = createCmdForOkResponseDelegate(
                    20,
                    MultiloggerProtocol.Consts.ADDRESS_RTC,
                    writeRtcbuffer);
                // A true result from the wait or from the read-back means stop, and it is passed
                // straight up so the caller returns.
                if (waitUntilCmdDoneWithSetErrorToOperation(cmdWriteRtc, setOpToDone))
                    return true;

                //check if written ok
                MultiloggerReadFromRtcResponseData afterRead;
                if (ReadFromRtcOpThd.ReadFromRtc(
                    createCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate,
                    waitUntilCmdDoneWithSetErrorToOperation,
                    setOpToDone,
                    out afterRead))
                    return true;

                // The read-back must be strictly within 3 s either way; there are up to three
                // tries, and each one recomputes the target time.
                rtcWrittenCorrectly = (afterRead.DtDevice - dtNowFromDevice).Duration() < TimeSpan.FromSeconds(3);
                triesToWrite++;
            }

            // After three failed checks the error is thrown rather than returned; false means the
            // clock was written and verified.
            if (!rtcWrittenCorrectly)
                throw DevCommException.Create(DevCommErrorEnum.AfterWriteToRtcVerifFailed);

            return false;
        }
    }
}
