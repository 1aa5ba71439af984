using Melvitia.Types;
using Melvitia.MSXUtils.RSLogger;
using Melvitia.MSXUtils.ULogger;
using Melvitia.MSXUtils.Commeter;
using Melvitia.MSXUtils.Multilogger;
using Melvitia.MSXUtils.MSUnit;
using System;
using System.Linq;
using System.Collections.Generic;
using EvdaVan.ConvertUtils;
using Melvitia.MSXUtils.SgxSensor;
using System.Text;
using Melvitia.MSXUtils.Constants;
using Melvitia.StringUtils;

namespace Melvitia.MSXUtils
{
    /// <summary>
    /// Data block which handles MSX standard and an internal value
    /// </summary>
    public class MSXBlock
    {
        /// <summary>
        /// The data format version (unused for common blocks)
        /// </summary>
        public ushort Version { get; private set; }
        /// <summary>
        /// The array of raw data
        /// </summary>
        public byte[] Data { get; internal set; }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        /// <param name="version">The version</param>
        /// <param name="data">The data</param>
        public MSXBlock( ushort version, byte[] data )
        {
            Version = version;
            Data = data;
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        /// <param name="version">The version</param>
        /// <param name="dataLength">The length of the data to allocate</param>
        public MSXBlock( ushort version, int dataLength )
        {
            Version = version;
            Data = new byte[dataLength];
        }
    }

    /// <summary>
    /// MSXEntriesFactory
    /// </summary>
    public static class MSXEntriesFactory
    {
        /// <summary>
        /// Create new MSXEntries instance.
        /// </summary>
        /// <param name="deviceType">Device type of MSX file be created.</param>
        /// <param name="fileName">Output file name of MSX.</param>
        /// <param name="rawPCInfo">Input raw data corresponding to common blocks of PC information.</param>
        /// <param name="rawConf">Input raw data corresponding to type specificated configuration setting block.</param>
        /// <param name="rawDevInfo">Input raw data corresponding to type specificated device information block.</param>
        /// <param name="rawData">Input raw data corresponding to type specificated multiple record data block. (Optional)</param>
        /// <param name="rawRecInfo">Input raw data corresponding to type specificated single record information block. (Optional)</param>
        /// <param name="rawDevRam">Input raw data corresponding to type specificated RAM print data block of device. (Optional)</param>
        /// <returns>Output MSXEntries instance.</returns>
        /// <exception cref="NotSupportedException">Usage of this method for MSXEntriesCommon class is not supported. Use Multilogger[RS/Type2/Type3] for that case.</exception>
        /// <exception cref="NotImplementedException">There is not implementation for devive type or device type is not defined</exception>
        public static MSXEntries CreateNewMSXEntries( DevType deviceType, string fileName,
                                                    byte[] rawPCInfo, byte[] rawConf, byte[] rawDevInfo, byte[] rawData = null,
                                                    byte[] rawRecInfo = null, byte[] rawDevRam = null, byte[] operatingLogData = null )
        {
            if (rawPCInfo == null)
            {
                throw new ArgumentNullException(nameof(rawPCInfo));
            }

            switch (deviceType)
            {
                case DevType.Multilogger:
                    return new Multilogger.MSXEntriesMultilogger(fileName, rawPCInfo, rawConf, rawDevInfo, rawData, rawRecInfo);

                case DevType.RSLogger:
                    return new MSXEntriesRSLogger(fileName, rawPCInfo, rawConf, rawDevInfo, rawData, rawRecInfo);

                case DevType.Commeter:
                    return new MSXEntriesCommeter(fileName, rawPCInfo, rawConf, rawDevInfo, rawData, rawRecInfo);

                case DevType.MS:
                    return new MSXEntriesMSUnit(fileName, rawPCInfo, rawConf, rawDevInfo, rawData, rawRecInfo);

                case DevType.MOISTURE:
                case DevType.INVALID:
                case DevType.ULOGGER_OLD:
                case DevType.Unknown:
                    throw new NotSupportedException(string.Format("This method ({0}) is not supported for {1}", nameof(CreateNewMSXEntries), deviceType));

                case DevType.ULogger:
                    return new MSXEntriesULogger(fileName, rawPCInfo, rawConf, rawDevInfo, rawData, rawRecInfo, rawDevRam, operatingLogData);

                case DevType.SgxSensor:
                    return new MSXEntriesSgxSensor(fileName, rawPCInfo, rawConf, rawDevInfo, rawRecInfo);

                default:
                    throw new NotImplementedException($"Not implement case for {deviceType} in method ({nameof(CreateNewMSXEntries)})");
            }
        }
        /// <summary>
        /// Create new MSXEntries instance.
        /// </summary>
        /// <param name="deviceType">Device type of MSX file be created.</param>
        /// <param name="path">Output path of MSX.</param>
        /// <param name="serialNumber">Serial number of device.</param>
        /// <param name="dateTime">Download date time of MSX file from device.</param>
        /// <param name="rawPCInfo">Input raw data corresponding to common blocks of PC information.</param>
        /// <param name="rawConf">Input raw data corresponding to type specificated configuration setting block.</param>
        /// <param name="rawDevInfo">Input raw data corresponding to type specificated device information block.</param>
        /// <param name="rawData">Input raw data corresponding to type specificated multiple record data block. (Optional)</param>
        /// <param name="rawRecInfo">Input raw data corresponding to type specificated single record information block. (Optional)</param>
        /// <param name="rawDevRam">Input raw data corresponding to type specificated RAM print data block of device. (Optional)</param>
        /// <returns>Output MSXEntries instance.</returns>
        /// <exception cref="NotSupportedException">Usage of this method for MSXEntriesCommon class is not supported. Use Multilogger[RS/Type2/Type3] for that case.</exception>
        /// <exception cref="NotImplementedException">There is not implementation for devive type or device type is not defined</exception>
        public static MSXEntries CreateNewMSXEntries( DevType deviceType, string path, int serialNumber, DateTime dateTime,
                                                    byte[] rawPCInfo, byte[] rawConf, byte[] rawDevInfo, byte[] rawData = null,
                                                    byte[] rawRecInfo = null, byte[] rawDevRam = null, byte[] operatingLogData = null )
        {
            return CreateNewMSXEntries(deviceType, MSXEntries.MakeFileName(path, serialNumber, dateTime), rawPCInfo, rawConf, rawDevInfo, rawData,
                                        rawRecInfo, rawDevRam, operatingLogData);
        }

        /// <summary>
        /// Method for getting a derive class of MSXEntries 
        /// </summary>
        /// <param name="fileName">The output file name</param>
        /// <param name="msxDeviceType">The device type</param>
        /// <param name="blocks">The parsed MSX blocks</param>
        /// <returns>MSSXEntries instance</returns>
        internal static MSXEntries GetMSXEntries(string fileName, MSXDevType msxDeviceType, Dictionary<BlockTypesEnum, MSXBlock> blocks)
        {
            if( !blocks.TryGetValue( BlockTypesEnum.COMMON_PC_INFO, out MSXBlock pcInfo ) || pcInfo.Data == null )
            {
                pcInfo = new MSXBlock(1, 0);
            }

            MSXEntries msxEntries;

            switch( msxDeviceType )
            {
                case MSXDevType.Unknown:
                case MSXDevType.Common:
                    msxEntries = null;
                    break;

                case MSXDevType.Multilogger:
                    msxEntries = new Multilogger.MSXEntriesMultilogger(fileName, pcInfo.Data);
                    break;
                case MSXDevType.RSLogger:
                    msxEntries = new MSXEntriesRSLogger(fileName, pcInfo.Data);
                    break;
                case MSXDevType.Commeter:
                    msxEntries = new MSXEntriesCommeter(fileName, pcInfo.Data);
                    break;
                case MSXDevType.MS:
                    msxEntries = new MSXEntriesMSUnit( fileName, pcInfo.Data );
                    break;
                case MSXDevType.ULogger:
                    msxEntries = new MSXEntriesULogger( fileName, pcInfo.Data );
                    break;
                case MSXDevType.SgxSensor:
                    msxEntries = new MSXEntriesSgxSensor( fileName, pcInfo.Data );
                    break;

                default:
                    throw new NotImplementedException(string.Format("Not implement case for {0} in method ({1})", msxDeviceType, nameof(GetMSXEntries)));
            }

            // assign blocks
            if( msxEntries != null )
            {
                msxEntries.AssignBlocks(blocks);
            }

            return msxEntries;
        }
        /// <summary>
        /// Method for getting RECORD_INFORMATION_BLOCK
        /// </summary>
        /// <param name="FwVer">The firmware version of device</param>
        /// <param name="downloadTime">The download time of device</param>
        /// <param name="programID">The program ID</param>
        /// <param name="recordNote">The record memo</param>
        /// <returns>The raw data of record information block</returns>
        public static byte[] GetRawDataForRecInfoBlock(FirmwareMelvitiaType FwVer, DateTime downloadTime, ProgramID programID, string recordNote)
        {
            byte[] rawData = new byte[288];
            byte[] revertFw = new byte[4];

            Array.Copy(FwVer.Data, revertFw, FwVer.Data.Length);

            Array.Copy(revertFw, 0, rawData, 0, 4);                                 // Firmware Version
            Array.Copy(BitConverter.GetBytes(downloadTime.ToBinary()), 0, rawData, 4, 8);   //Download Time
            byte[] version = ProgramVersion.GetVersion();
            if (version == null)
                version = new byte[16];

            Array.Copy(version, 0, rawData, 12, 16);                //Software Version 
            string note = recordNote.PadRight(256, '\0');
            Array.Copy(Encoding.Default.GetBytes(note), 0, rawData, 28, 256); //recordNote
            rawData[284] = (byte)programID;                         // Program ID

            return rawData;
        }
    }
}
