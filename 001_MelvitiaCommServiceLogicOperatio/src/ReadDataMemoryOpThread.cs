/*
 * Reads the device's recorded data memory page by page and returns it joined with part of the
 * configuration and the device info. Body holds the record-read setup activity around the static
 * ReadDataMemory, always cancels the keeper afterwards, and reports success unless terminated or
 * taken over. ReadDataMemory reads the configuration, then the record pointer with its state
 * flags. It walks the flash as a ring of pages, collecting runs whose ids rise by one. The last
 * run closed by a break becomes the data, followed by a device-info read.
 */
using System;
using System.Collections.Generic;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Logic.OperationThreads.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using AStateHelper = Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.AStateHelper;
using SetupActEnum = Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.SetupActEnum;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Exceptions;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    class ReadDataMemoryOpThread : MultiloggerSetupActKeeperOpThread
    {
        public ReadDataMemoryOpThread(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        protected override bool CanOpRequestDataBeNull() { return true; }

        protected override void Body()
        {
            if (StartSetupActKeeping(SetupActEnum.RecordReadActive)) return;
            
            MultiloggerReadDataMemoryResponseData readDataMemoryData = null;
            bool undertakenBySuccesorOp = false;
            try
            {

                // A true result means the read stopped early; the return still runs both finally
                // blocks, so the keeper is cancelled and a failed operation is finished.
                if (ReadDataMemory(GetLastStartCommResponseData, GetTerminated,
                    WaitUntilCmdDoneWithSetErrorToOperation, CreateCmdExpectedSameCmdCodeAndSubAddressInResponse,
                    CreateCmdExpectedSameCmdCodeAndSubAddressInResponse, RefreshSetupActKeeping,
                    SetOpProgressRatio, new ProgressBounds(), false, out readDataMemoryData)
                    ) return;
            }
            catch (Exception exc) { SetOpFailed(exc); }
            finally
            {
                try
                {
                    CancelSetupActKeeping();
                }
                catch (Exception exc) { SetOpFailed(exc); }
                finally
                {
                    SetOpToDoneIfOpInFailedState(out undertakenBySuccesorOp);
                }
            }

            if (undertakenBySuccesorOp || Terminated) return;

            SetOpSuccDone(readDataMemoryData);
        }
        protected override string GetThreadName() { return "ReadDataMemory"; }




        // <<<<-------------------------------------------------------------- COMMON FUNCS AND CONSTS ------------------------------------------

        public static bool ReadDataMemory(GetLastStartCommResponseDataDelegate getLastStartCommResponseData,
            GetTerminatedDelegate getTerminated, WaitUntilCmdDoneWithSetErrorToOperationDelegate waitUntilCmdDoneWithSetErrorToOperation,
            CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupDelegate createCmd,
            CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupNoDataDelegate createCmdNoData,
            RefreshSetupActKeepingDelegate refreshSetupActKeeping,
            SetOpProgressRatioDelegate setOpProgressRatio, ProgressBounds progressBounds, bool setOpToDone, out MultiloggerReadDataMemoryResponseData readDataMemoryData)
        {
            // Taken before any command, so ReadDeviceInfo at the end gets the time the whole read
            // began.
            var startTime = DateTime.Now;

            readDataMemoryData = null;

            // Read configuration
            MultiloggerReadConfResponseData readConfRespData;
            // Only the RecFlBegin section is read, with device info but without the PC time. This
            // step fills the first 5% of the caller's progress range, and the page reads use the
            // remaining 5% to 100%.
            if (MultiloggerReadConfigurationOpThread.ReadConfigration(
                    new MultiloggerReadConfRequestData()
                    {
                        PagesMask = (EepromSectionPagesHelper.GetPageFlags(EepromSectionsEnum.RecFlBegin)),
                        ReadDeviceInfoData = true,
                        ReadDevicePcTime = false,
                    }, getTerminated,
                    waitUntilCmdDoneWithSetErrorToOperation, createCmd,
                    createCmdNoData, refreshSetupActKeeping,
                    setOpProgressRatio, progressBounds.TransformBounds(0, 0.05), setOpToDone, out readConfRespData)
                ) return true;
            var progressBounds2 = progressBounds.TransformBounds(0.05, 1);
            

            // prepare cmd - get record pointer pageId
            Command cmd = createCmd(0x13, Consts.ADDRESS_RECORD_POINTER, new byte[] { 0x00 }, 0x07);
            // wait until cmd done
            if (waitUntilCmdDoneWithSetErrorToOperation(cmd, setOpToDone)) return true;
            uint pointerAddress;
            ushort pageId;
            AStateHelper aState;
            ParseCmdReadRecordPointerResponse(((MultiloggerProtocolResponse)cmd.Response).MultiloggerPacket, out aState, out pointerAddress, out pageId);

            // read pages - first guess
            uint readPageAddress = 0; // page address for read data
            // Counts pages from address 0 up to the one holding the pointer. With a pointer 2.5
            // page lengths in, integer division gives 2, so 3 pages. The count only scales
            // progress; the loop's exit rule decides how many pages are read.
            int readPagesCount = (int)(pointerAddress / Consts.DATAFLASH_PAGE_LENGTH) + 1; // page count for read data
            if (aState[AStateBitsMultiloggerEnum.DataFlashCleared]) // special cases when pointer is all 1
            {
                // Starts at the beginning of the pointer's page, e.g. 2 × page length for a
                // pointer 2.5 page lengths in, and expects every page.
                readPageAddress = (pointerAddress / Consts.DATAFLASH_PAGE_LENGTH) * Consts.DATAFLASH_PAGE_LENGTH;
                readPagesCount = Consts.DATAFLASH_PAGES_COUNT;
            }

            // read pages - read pages to list
            int pagesReadCount = 0;
            bool lastPageReadWasNotSuccessive = true;
            List<byte[]> readPages2List = new List<byte[]>(); // list of successive pages - its size must be same to readPagesCount
            List<byte[]> readPages1List = new List<byte[]>();
            // Starting at 0, the first valid page continues the run only if its id is 1; otherwise
            // it opens a new run.
            ushort lastPageId = 0; 
            // Reads at least five pages, then stops at the first page that does not continue the
            // current run, so the loop always ends on a break.
            do
            {
                if (refreshSetupActKeeping()) return true; // no need to test OpState - it will be tested in ReadDataFlashPage

                // read page
                byte[] pageData;
                if (ReadDataFlashPage(readPageAddress, out pageData, createCmd, waitUntilCmdDoneWithSetErrorToOperation, setOpToDone)) return true;
                // A page counts as data when bytes 2 and 3 match either header mark; only then is
                // pageId replaced.
                if (IsValidDataPage(pageData)) pageId = GetPageId(pageData);
                // For example, after ids 41 and 42, id 43 extends the run. Id 10 or an invalid
                // page closes it and moves the non-empty run to readPages2List, and a valid id 10
                // starts the next run.
                if (IsValidDataPage(pageData) && IsSuccesorPage(lastPageId, pageId))
                {
                    readPages1List.Add(pageData);
                    lastPageId = pageId;
                    lastPageReadWasNotSuccessive = false;
                }
                else
                {
                    if (readPages1List.Count > 0) //successive page is different than last page
                    {
                        readPages2List = readPages1List;
                        readPages1List = new List<byte[]>();
                    }
                    lastPageReadWasNotSuccessive = true;
                    if (IsValidDataPage(pageData))
                    {
                        readPages1List.Add(pageData);
                        lastPageId = pageId;
                    }
                }
                // get next readPageAddress
                IncToNextPageAddress(ref readPageAddress);
                pagesReadCount++;
                // (pagesReadCount - 1) / readPagesCount is mapped into the 5% to 100% range; a
                // true result from the progress delegate stops the read.
                if (setOpProgressRatio(progressBounds2.TransformRatioToBounds((pagesReadCount - 1.0) / readPagesCount))) return true;
            } while (!lastPageReadWasNotSuccessive || pagesReadCount < 5);

            // --------- read and prepare complete data

            if (aState[AStateBitsMultiloggerEnum.DataFlashCleared] && readPages2List.Count < Consts.DATAFLASH_PAGES_COUNT - 1)
                throw DevCommException.Create(string.Format("Count of read pages: ({0})", readPages2List.Count), DevCommErrorEnum.InvalidPageOrder);

            // prepare data
            byte[] completeData = new byte[readPages2List.Count * Consts.DATAFLASH_PAGE_LENGTH];
            // Every stored page passed IsValidDataPage's length check, so each copy fills exactly
            // one page length. With the cleared flag, a run shorter than DATAFLASH_PAGES_COUNT - 1
            // has already thrown InvalidPageOrder.
            for (int pageIdx = 0; pageIdx < readPages2List.Count; pageIdx++)
                Array.Copy(readPages2List[pageIdx], 0, completeData, (pageIdx * Consts.DATAFLASH_PAGE_LENGTH), Consts.DATAFLASH_PAGE_LENGTH);

            // --------- read device info

            byte[] deviceInfoData;
            if (MultiloggerReadConfigurationOpThread.ReadDeviceInfo(startTime, waitUntilCmdDoneWithSetErrorToOperation, createCmdNoData, setOpToDone, out deviceInfoData)
                ) return true;
            // The device info is merged into the configuration response that is returned alongside
            // the page data.
            readConfRespData.JoinDeviceInfoData(deviceInfoData);

            // --------- prepare ReadDataMemoryData

            readDataMemoryData = new MultiloggerReadDataMemoryResponseData(completeData, readConfRespData);

            return false;
        }

        /// <summary>
        /// Sends command 0x13 with the page address as four big-endian bytes and the 0x10 marker,
        /// and takes the packet data as the page. Returns true with pageData null when the command
        /// did not complete.
        /// </summary>
        private static bool ReadDataFlashPage(uint pageAddress, out byte[] pageData, CreateCmdExpectedSameCmdCodeAndSubAddressInResponseStdCmdGroupDelegate createCmd, WaitUntilCmdDoneWithSetErrorToOperationDelegate waitUntilCmdDoneWithSetErrorToOperation, bool setOpToDone)
        {
            if (!IsValidPageAddress(pageAddress)) throw new ArgumentException("ReadDataMemoryOpThread.GetNextPageAddress invalid argument pageAddress");

            // prepare cmd - get existing data
            var pageAddressArr = BitConverter.GetBytes((pageAddress));
            if (BitConverter.IsLittleEndian) Array.Reverse(pageAddressArr); // convert to network endian (big endian)
            Command cmd = createCmd(0x13, pageAddressArr, new byte[] { 0x10 }, Consts.DATAFLASH_PAGE_LENGTH); // 0x10 = Command Flash page read
            MultiloggerProtocolResponse multiloggerResponse = (MultiloggerProtocolResponse)cmd.Response;
            // wait until cmd done
            if (waitUntilCmdDoneWithSetErrorToOperation(cmd, setOpToDone)) { pageData = null; return true; }

            pageData = ((MultiloggerProtocolResponse)cmd.Response).MultiloggerPacket.Data;

            return false;
        }

        /// <summary>
        /// Advances one page length and wraps from DATAFLASH_LAST_PAGE_ADDRESS back to 0, so the
        /// reads walk the flash as a ring. An invalid address throws.
        /// </summary>
        private static void IncToNextPageAddress(ref uint pageAddress)
        {
            if (!IsValidPageAddress(pageAddress)) throw new ArgumentException("ReadDataMemoryOpThread.GetNextPageAddress invalid argument pageAddress");

            if (pageAddress == Consts.DATAFLASH_LAST_PAGE_ADDRESS) pageAddress = 0;
            else pageAddress += Consts.DATAFLASH_PAGE_LENGTH;
        }
        /// <summary>
        /// Valid means a whole multiple of the page length no higher than the last page address: 0
        /// is valid, half a page length is not.
        /// </summary>
        private static bool IsValidPageAddress(uint pageAddress) { return (((pageAddress % Consts.DATAFLASH_PAGE_LENGTH) == 0) && (pageAddress <= Consts.DATAFLASH_LAST_PAGE_ADDRESS)); }

        /// <summary>
        /// Throws on null or on any length other than one page.
        /// </summary>
        private static bool IsValidDataPage(byte[] pageData)
        {
            if (pageData == null) throw new ArgumentNullException("ReadDataMemoryOpThread.IsValidDataPage: Parameter data must not be null.");
            if (pageData.Length != Consts.DATAFLASH_PAGE_LENGTH)
                throw new ArgumentException(string.Format("ReadDataMemoryOpThread.IsValidDataPage: Invalid length of parameter data. Data length is ({0}).", pageData.Length));
            return (((pageData[2] == Consts.DATAFLASH_EXTENDED_HEADER_MARK[0]) && (pageData[3] == Consts.DATAFLASH_EXTENDED_HEADER_MARK[1]))
                || ((pageData[2] == Consts.DATAFLASH_SIMPLE_HEADER_MARK[0]) && (pageData[3] == Consts.DATAFLASH_SIMPLE_HEADER_MARK[1])));
        }
        /// <summary>
        /// Bytes 0 and 1 hold the id, low byte first: {0x05, 0x01} gives 0x0105, i.e. 261. The
        /// IsValidDataPage call is used only for its null and length checks; its result is ignored.
        /// </summary>
        private static ushort GetPageId(byte[] pageData)
        {
            IsValidDataPage(pageData);
            byte[] buff = new byte[2];
            Array.Copy(pageData, 0, buff, 0, 2);
            if (!BitConverter.IsLittleEndian) Array.Reverse(buff); // convert to explicit little endian
            return BitConverter.ToUInt16(buff, 0);
        }
        /// <summary>
        /// Ids wrap at 16 bits, so 0xFFFF is followed only by 0. The explicit check is needed
        /// because thisPageId + 1 is computed as int, so 0xFFFF + 1 is 65536 and never equals a
        /// ushort.
        /// </summary>
        private static bool IsSuccesorPage(ushort thisPageId, ushort succesorPageId)
        {
            if (thisPageId == 0xFFFF) return (succesorPageId == 0);
            return ((thisPageId + 1) == succesorPageId);
        }

        /// <summary>
        /// The data holds two state bytes, then a 24-bit record pointer in bytes 2 to 4 and a
        /// 16-bit page id in bytes 5 and 6, both most significant byte first.
        /// </summary>
        private static void ParseCmdReadRecordPointerResponse(MultiloggerPacket packet, out AStateHelper aState, out uint PointerAddress, out ushort PageId)
        {
            byte[] packetData = packet.Data;
            // parse packetData - copied from telnet "Read DF Record Pointer/ pageId"
            aState = new AStateHelper(new byte[] { packetData[0], packetData[1] });

            // Bytes go in low first with a zero top byte: bytes 2 to 4 of 0x01, 0x02, 0x03 give
            // the pointer 0x010203.
            byte[] buff = new byte[] { packetData[4], packetData[3], packetData[2], 0x00 };
            if (!BitConverter.IsLittleEndian) Array.Reverse(buff);
            PointerAddress = BitConverter.ToUInt32(buff, 0);
            if (PointerAddress > 0x3ffffb) throw DevCommException.Create("ParseCmdReadRecordPointerResponse failed: Record pointer out of bounds", DevCommErrorEnum.InvalidRecordPointer);

            // The same ordering applies to the page id: bytes 5 and 6 of 0x12, 0x34 give 0x1234.
            buff = new byte[] { packetData[6], packetData[5] };
            if (!BitConverter.IsLittleEndian) Array.Reverse(buff);
            PageId = BitConverter.ToUInt16(buff, 0);
        }
    }
}
