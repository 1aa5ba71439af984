/*
 * Reads the Multilogger configuration: the EEPROM pages of the request's mask (command 0x13 at
 * {0x81, 0x00, page, 0x00}, 256 bytes each) into a 64 KiB image, and on request the device info
 * block. The static methods serve the other operations (record download, edit mode).
 */
using System;
using System.Linq;

using EvdaVan.ConvertUtils;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Logic.OperationThreads.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    /// <summary>
    /// Signature of a method that returns the ping data of the last start of communication, as
    /// MultiloggerOpThread.GetLastStartCommResponseData does.
    /// </summary>
    public delegate Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerPingResponseData GetLastStartCommResponseDataDelegate();

    /// <summary>
    /// Starts no setup activity itself. Through RefreshSetupActKeeping it keeps alive only an
    /// activity the device already reported at the ping.
    /// </summary>
    public class MultiloggerReadConfigurationOpThread : MultiloggerSetupActKeeperOpThread
    {
        private const byte CMD_READ = 0x13;

        public MultiloggerReadConfigurationOpThread(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        /// <summary>
        /// The cast holds because SetRequestData accepted only this type. Null was refused too,
        /// since CanOpRequestDataBeNull keeps its default of false.
        /// </summary>
        private MultiloggerReadConfRequestData RequestData { get { return (MultiloggerReadConfRequestData)requestData; } }

        protected override Type GetOpRequestDataType() { return typeof(MultiloggerReadConfRequestData); }

        protected override string GetThreadName() { return "MultiloggerReadConfiguration"; }

        protected override void Body()
        {
            MultiloggerReadConfResponseData readConfRespData;
            // The operation's own methods are passed as the delegates, with default progress
            // bounds. A true result means the error is already set or the operation was
            // terminated, so there is nothing left to report.
            if (ReadConfigration(RequestData, GetTerminated, WaitUntilCmdDoneWithSetErrorToOperation,
                    CreateCmdExpectedSameCmdCodeAndSubAddressInResponse, CreateCmdExpectedSameCmdCodeAndSubAddressInResponse,
                    RefreshSetupActKeeping, SetOpProgressRatio, new ProgressBounds(), true, out readConfRespData))
                return;
            // StartComm ran before Body, so the ping data is set here. A failed ping would have
            // stopped the thread before Body.
            readConfRespData.FwVerArr = LastStartCommResponseData.FW.ToArray();
            SetOpSuccDone(readConfRespData);
        }

        /// <summary>
        /// Static so other operations can read a configuration with their own command, wait and
        /// progress methods. True means stop; readConfRespData is then null.
        /// </summary>
        public static bool ReadConfigration(MultiloggerReadConfRequestData requestData, GetTerminatedDelegate getTerminated,
            WaitUntilCmdDoneWithSetErrorToOperationDelegate waitUntilCmdDoneWithSetErrorToOperation,
            CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupDelegate createCmd,
            CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate createCmdNoData,
            RefreshSetupActKeepingDelegate refreshSetupActKeeping,
            SetOpProgressRatioDelegate setOpProgressRatio, ProgressBounds progressBounds, bool setOpToDone, out MultiloggerReadConfResponseData readConfRespData)
        {
            DateTime startTime = DateTime.Now;
            readConfRespData = null;

            byte[] confData = new byte[EepromSectionPagesHelper.EEPROM_LENGTH];
            // Progress is divided by the number of set bits in the mask: 4 set pages report 0.25,
            // 0.5, 0.75 and 1 before the bounds are applied. An empty mask reads no page and
            // returns an all-zero image.
            int pagesCount = requestData.PagesMask.Cast<bool>().Count(b => b);
            int pagesDone = 0;
            for (int page = 0; page < requestData.PagesMask.Length && page < EepromSectionPagesHelper.PAGES_COUNT; page++)
            {
                if (!requestData.PagesMask[page])
                    continue;
                // Checked before each page, so a cancel or a failed refresh of the setup activity
                // stops the read between pages.
                if (getTerminated() || refreshSetupActKeeping())
                    return true;

                // The response must repeat command 0x13 and this sub-address and carry exactly
                // PAGE_LENGTH bytes.
                Command cmd = createCmdNoData(CMD_READ, new byte[] { 0x81, 0x00, (byte)page, 0x00 }, EepromSectionPagesHelper.PAGE_LENGTH);
                if (waitUntilCmdDoneWithSetErrorToOperation(cmd, setOpToDone))
                    return true;
                byte[] pageData = ((MultiloggerProtocolResponse)cmd.Response).Packet.Data;
                // Page p lands at p * PAGE_LENGTH in the image. Pages left out of the mask stay
                // zero.
                Array.Copy(pageData, 0, confData, page * EepromSectionPagesHelper.PAGE_LENGTH, EepromSectionPagesHelper.PAGE_LENGTH);

                pagesDone++;
                // Returns true when the operation was terminated.
                if (setOpProgressRatio(progressBounds.TransformRatioToBounds((double)pagesDone / pagesCount)))
                    return true;
            }

            readConfRespData = new MultiloggerReadConfResponseData { ConfData = confData };
            if (requestData.ReadDeviceInfoData)
            {
                byte[] deviceInfoData;
                if (ReadDeviceInfo(startTime, waitUntilCmdDoneWithSetErrorToOperation, createCmdNoData, setOpToDone, out deviceInfoData))
                    return true;
                readConfRespData.JoinDeviceInfoData(deviceInfoData);
                // the device clock and state word of the info block (036 CodecMultilogger's offsets), the PC time after its reading
                readConfRespData.DtDevice = DateTimeUtils.BytesToDateTime(deviceInfoData, 18);
                readConfRespData.DtCommService = DateTimeUtils.BytesToDateTime(deviceInfoData, Consts.DEVICE_INFO_READ_LENGTH + 4);
                readConfRespData.LowVoltageDetect = Numerics.GetBit(BitConverter.ToUInt16(deviceInfoData, 15), 8);
            }
            return false;
        }

        /// <summary>
        /// The device info block (Consts.DEVICE_INFO_LENGTH bytes): the info read from the device at
        /// Consts.ADDRESS_DEVICE_INFO, then the PC times of the start and of the end of the reading
        /// (seconds since 2000, as EvdaVan DateTimeUtils reads them).
        /// </summary>
        public static bool ReadDeviceInfo(DateTime startTime, WaitUntilCmdDoneWithSetErrorToOperationDelegate waitUntilCmdDoneWithSetErrorToOperation,
            CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate createCmdNoData, bool setOpToDone, out byte[] deviceInfoData)
        {
            deviceInfoData = null;
            Command cmd = createCmdNoData(CMD_READ, Consts.ADDRESS_DEVICE_INFO, Consts.DEVICE_INFO_READ_LENGTH);
            if (waitUntilCmdDoneWithSetErrorToOperation(cmd, setOpToDone))
                return true;

            // The block holds DEVICE_INFO_READ_LENGTH device bytes, then 4 bytes of start time and
            // 4 bytes of end time. DEVICE_INFO_LENGTH must cover that sum or the copies throw.
            deviceInfoData = new byte[Consts.DEVICE_INFO_LENGTH];
            Array.Copy(((MultiloggerProtocolResponse)cmd.Response).Packet.Data, deviceInfoData, Consts.DEVICE_INFO_READ_LENGTH);
            // startTime was taken when ReadConfigration began, before any page was read. It is not
            // the start of this info read alone.
            Array.Copy(DateTimeUtils.DateTimeToBytes(startTime), 0, deviceInfoData, Consts.DEVICE_INFO_READ_LENGTH, 4);
            Array.Copy(DateTimeUtils.DateTimeToBytes(DateTime.Now), 0, deviceInfoData, Consts.DEVICE_INFO_READ_LENGTH + 4, 4);
            return false;
        }
    }
}
