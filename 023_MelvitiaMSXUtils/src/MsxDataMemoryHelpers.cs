/*
 * Turns a downloaded data memory and its companion buffers into an MSX entries object for one of
 * three device families. Each public helper passes its own fixed DevType and all other arguments
 * unchanged to MsxDataMemoryHelper. That helper first packs the firmware version, download time,
 * program and description into the record info bytes, then hands everything to MSXEntriesFactory.
 */
using System;
using Melvitia.Types;

namespace Melvitia.MSXUtils
{
    /// <summary>
    /// A downloaded Multilogger data memory as MSX entries: PC info, configuration, device info, record
    /// data and the record information block (firmware, download time, program, description).
    /// </summary>
    public static class MsxMultiloggerHelper
    {
        /// <summary>
        /// The three public helpers differ only in the DevType they pass.
        /// </summary>
        public static MSXEntries DataMemoryToMsxEntries(byte[] data, byte[] confData, byte[] fwVerArr, byte[] deviceInfoData,
            string path, int serialNumber, DateTime dateTime, byte[] pcInfo, ProgramID programID, string recordDescription)
        {
            return MsxDataMemoryHelper.DataMemoryToMsxEntries(DevType.Multilogger, data, confData, fwVerArr, deviceInfoData,
                path, serialNumber, dateTime, pcInfo, programID, recordDescription);
        }
    }

    /// <summary>
    /// A downloaded RS-series data memory as MSX entries.
    /// </summary>
    public static class MsxRSLoggerHelper
    {
        public static MSXEntries DataMemoryToMsxEntries(byte[] data, byte[] confData, byte[] fwVerArr, byte[] deviceInfoData,
            string path, int serialNumber, DateTime dateTime, byte[] pcInfo, ProgramID programID, string recordDescription)
        {
            return MsxDataMemoryHelper.DataMemoryToMsxEntries(DevType.RSLogger, data, confData, fwVerArr, deviceInfoData,
                path, serialNumber, dateTime, pcInfo, programID, recordDescription);
        }
    }

    /// <summary>
    /// A downloaded ULogger data memory as MSX entries.
    /// </summary>
    public static class MsxULoggerHelper
    {
        public static MSXEntries DataMemoryToMsxEntries(byte[] data, byte[] confData, byte[] fwVerArr, byte[] deviceInfoData,
            string path, int serialNumber, DateTime dateTime, byte[] pcInfo, ProgramID programID, string recordDescription)
        {
            return MsxDataMemoryHelper.DataMemoryToMsxEntries(DevType.ULogger, data, confData, fwVerArr, deviceInfoData,
                path, serialNumber, dateTime, pcInfo, programID, recordDescription);
        }
    }

    internal static class MsxDataMemoryHelper
    {
        /// <summary>
        /// A null firmware array becomes an empty one, and a null description becomes an empty
        /// string, before packing. The same dateTime goes to both factory calls. The factory takes
        /// confData, deviceInfoData and data in that order, not in this method's parameter order,
        /// so keep them matched when editing.
        /// </summary>
        internal static MSXEntries DataMemoryToMsxEntries(DevType devType, byte[] data, byte[] confData, byte[] fwVerArr, byte[] deviceInfoData,
            string path, int serialNumber, DateTime dateTime, byte[] pcInfo, ProgramID programID, string recordDescription)
        {
            byte[] recInfo = MSXEntriesFactory.GetRawDataForRecInfoBlock(new FirmwareMelvitiaType(fwVerArr ?? new byte[0]), dateTime, programID, recordDescription ?? string.Empty);
            return MSXEntriesFactory.CreateNewMSXEntries(devType, path, serialNumber, dateTime, pcInfo, confData, deviceInfoData, data, recInfo);
        }
    }
}
