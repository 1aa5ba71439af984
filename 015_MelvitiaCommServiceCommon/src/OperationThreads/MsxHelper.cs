/*
 * Builds the entries of an MSX file from a completed data-memory read. First it builds a
 * record-info block stamped with the local current time, the program ID and the note.
 * Configuration, device info and measured data then come from the response. Only ULogger
 * read-data-memory results add RAM and operating-log data; for all other results both are null.
 */
using System;

using Melvitia.Types;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.MSXUtils;

namespace Melvitia.CommService.Common.OperationThreads
{
    /// <summary>
    /// Helper class for working with MSX files
    /// </summary>
    public static class MsxHelper
    {

        /// <summary>
        /// responseData and its ReadConfData must be non-null; otherwise a NullReferenceException
        /// is thrown when the arguments are assembled.
        /// </summary>
        public static MSXEntries DataMemoryToMsxEntries(
            DevType devType,
            FirmwareMelvitiaType fw,
            IRecordsResponseData responseData,
            string fileName,
            byte[] pcInfoData,
            ProgramID programID,
            string recordNote
            )
        {
            byte[] recInfo = MSXEntriesFactory.GetRawDataForRecInfoBlock(fw, DateTime.Now, programID, recordNote);
            
            byte[] ramUcData = null;
            byte[] opLogData = null;

            if (responseData is ULoggerReadDataMemoryResponseData)
            {
                ULoggerReadDataMemoryResponseData ld = responseData as ULoggerReadDataMemoryResponseData;
                ramUcData = ld.RamUcData;
                opLogData = ld.OperatingLogData;
            }


            return MSXEntriesFactory.CreateNewMSXEntries(
                devType,
                fileName,
                pcInfoData,
                responseData.ReadConfData.ConfData,
                responseData.ReadConfData.DeviceInfoData,
                responseData.Data,
                recInfo,
                ramUcData,
                opLogData);
        }

    }
}
