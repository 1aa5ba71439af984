using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Melvitia.AutodownloaderBusiness;
using Melvitia.AutodownloaderConf;
using Melvitia.ObtaZa;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Common.OperationThreads.DummySearchDevice;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommServiceOperationProcessorForServices;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.Record.RecordDataTypes;
using Melvitia.Record.RecordDataTypes.Calculate;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.ReadWriteCsv;
using Melvitia.RecordCodecs;
using Melvitia.ServiceUtils;
using Melvitia.Types;
using Melvitia.VisionCommon;

namespace Melvitia.AutodownloaderBusiness
{
    public interface IIntfEquEntryObject
    {
        ConnectionIdent ConnIdent { get; }
    }

    class DeviceProcessor : ThreadWithDataRecordProcessing, IIntfEquEntryObject
    {
        private BusinessManager businessManager;
        private DevPlan devPlan;
        private ResultsController resCtrlr;
        private IPingResponseData pingResponse;

        // prime copy of DevIdent from devPlan so it can be updated if needed
        private DeviceIdent devIdent;
        // prime copy of secureCommCredentials from devPlan for safety
        private SecureCommCredentials secureCommCredentials;

        ////////////////////////////////////////////////////////////////////////////////
        public DeviceProcessor(BusinessManager businessManager, DevPlan devPlan, ResultsController resCtrlr)
        {
            this.businessManager = businessManager;
            this.devPlan = devPlan;

            // The identity is cloned so that AutodetectPing can replace devIdent with the detected
            // one without changing the identity held in devPlan.
            devIdent = (DeviceIdent)devPlan.DevIdent.Clone();		// to allow to update UnknownDeviceIdent using AutodetectPing
            secureCommCredentials = null;

            if (devPlan.DevConf.IsSecure)
            {
                secureCommCredentials = new SecureCommCredentials
                {
                    PasswordType = SecureCommCredentials.PasswordTypeEnum.Sha1ComputedHash, // always Sha1Pass in AutodownloaderService
                    Username = devPlan.DevConf.UserName,
                    Sha1Pass = new Func<byte[]>(() =>	    // ensure sent is copy of password not it
                    {
                        // A missing password gives null credentials bytes instead of an empty
                        // array.
                        if (devPlan.DevConf.Password == null)
                        {
                            return null;
                        }

                        var retVal = new byte[devPlan.DevConf.Password.Length]; ;
                        devPlan.DevConf.Password.CopyTo(retVal, 0);

                        return retVal;
                    })()
                };
            }

            this.resCtrlr = resCtrlr;
        }

        ////////////////////////////////////////////////////////////////////////////////
        string ProcessorInfo => $"DeviceProcessor for {DevIdent}";

        ////////////////////////////////////////////////////////////////////////////////
        protected override DeviceIdent DevIdent => devIdent;
        protected override SecureCommCredentials SecureCommCredentials => secureCommCredentials;
        protected override string LogInfo => string.Empty;
        protected override LogAppendDelegate LogAppendDelegate => BusinessLog.Append;

        ////////////////////////////////////////////////////////////////////////////////
        public ConnectionIdent ConnIdent => DevIdent.ConnIdent;

        ////////////////////////////////////////////////////////////////////////////////
        protected override void Execute()
        {
            System.Threading.Thread.CurrentThread.Name = ProcessorInfo;
            BusinessLog.Append(LogTypeEnum.Thread, $"{ProcessorInfo} : Starting thread...");

            // The overall result is a success only when all four flags are true. Any early return
            // or exception leaves at least one of them false, and the finally block then reports a
            // failure.
            bool isDataMemoryDownloaded = false;
            bool isDataMemoryErased = false;
            bool isDataMemorySavedToFile = false;
            bool isDataMemoryExportedToDB = false;
            try
            {
                // download data memory
                BusinessLog.Append(LogTypeEnum.Info, $"{ProcessorInfo} : Starting data memory download.");

                // Wait for free interface
                OpResponseData data;
                // Each helper returns true to mean "stop processing", either because of
                // termination, a failure or a wrong device. It does not mean success.
                try
                {
                    // The interface entry is released in the inner finally on every path,
                    // including the early returns, so the line is held only during communication
                    // with the device.
                    if (WaitForFreeInterface())
                    {
                        return;
                    }

                    // Ping and SN check
                    if (CheckDevice())
                    {
                        return;
                    }

                    // ReadDevRecord
                    if (ReadDevRecord(out data))
                    {
                        return;
                    }

                    isDataMemoryDownloaded = true;
                    BusinessLog.Append(LogTypeEnum.Info, $"{ProcessorInfo} : Data memory successfully downloaded.");

                    // erase memory
                    if (devPlan.DevConf.DeleteRecordAfterAutodownload && DevIdent.DevType != DevType.RSLogger)
                    {
                        // EraseDevRecord returns false on success. A failed erase does not stop
                        // the run, but the result will be reported as failed.
                        if (!EraseDevRecord())
                        {
                            isDataMemoryErased = true;
                            BusinessLog.Append(LogTypeEnum.Info, $"{ProcessorInfo} : Data memory successfully erased.");
                        }

                        // Termination is checked only after the erase, so an erase that has
                        // started is allowed to finish before the thread stops.
                        if (Terminated)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // When no erase is wanted, or the device is an RS logger (which is never
                        // erased here), this step counts as done so that it does not fail the
                        // result.
                        isDataMemoryErased = true;
                    }
                }
                finally
                {
                    // Leave interface
                    businessManager.IntfEquEntryController.Leave(this);
                }

                // store data memory to file - .msx
                var timeOfOperation = System.DateTime.Now;
                // msxEntries stays null when saving fails. The CSV path and the database
                // description below both fall back to values built from the serial number.
                MSXEntries msxEntries = null;

                // create path
                var path = PreparePath();

                // A failure to save the file is only logged. The CSV and database exports still
                // run with the downloaded data.
                try
                {
                    // prepare description
                    string recordDescription;
                    // By default the description reported by the device is used, and the
                    // configured text is used only when the user has chosen it. A null in either
                    // case becomes an empty string.
                    if (!devPlan.DevConf.IsRecDescByUser)
                    {
                        recordDescription = (pingResponse.DeviceDescription ?? string.Empty);
                    }
                    else
                    {
                        recordDescription = (devPlan.DevConf.RecordDesc ?? string.Empty);
                    }

                    // prepare pcInfo
                    var pcInfo = TurtleConsts.Instance.GetPCInfo();

                    switch (DevIdent.DevType)
                    {
                        case DevType.Multilogger:

                            msxEntries = MsxMultiloggerHelper.DataMemoryToMsxEntries(
                                (data as MultiloggerReadDataMemoryResponseData).Data,
                                (data as IRecordsResponseData).ReadConfData.ConfData,
                                (data as IRecordsResponseData).ReadConfData.FwVerArr,
                                (data as IRecordsResponseData).ReadConfData.DeviceInfoData,
                                path,
                                pingResponse.SerialNumber,
                                timeOfOperation,
                                pcInfo,
                                ProgramID.Autodownloader,
                                recordDescription);

                            break;

                        case DevType.RSLogger:

                            msxEntries = MsxRSLoggerHelper.DataMemoryToMsxEntries(
                                (data as RSLoggerReadDataMemoryResponseData).Data,
                                (data as IRecordsResponseData).ReadConfData.ConfData,
                                (data as IRecordsResponseData).ReadConfData.FwVerArr,
                                (data as IRecordsResponseData).ReadConfData.DeviceInfoData,
                                path,
                                PingResponse.SerialNumber,
                                timeOfOperation,
                                pcInfo,
                                ProgramID.Autodownloader,
                                recordDescription);

                            break;

                        case DevType.ULogger:

                            msxEntries = MsxULoggerHelper.DataMemoryToMsxEntries(
                                (data as ULoggerReadDataMemoryResponseData).Data,
                                (data as IRecordsResponseData).ReadConfData.ConfData,
                                (data as IRecordsResponseData).ReadConfData.FwVerArr,
                                (data as IRecordsResponseData).ReadConfData.DeviceInfoData,
                                path,
                                PingResponse.SerialNumber,
                                timeOfOperation,
                                pcInfo,
                                ProgramID.Autodownloader,
                                recordDescription);

                            break;

                        default:
                            throw new InvalidOperationException($"DeviceProcessor.Execute doesn't support device type ({DevIdent.DevType}).");
                    }

                    // save to file

                    MSXStorage.SaveToFileResultByException(msxEntries);
                    isDataMemorySavedToFile = true;
                    Log(LogTypeEnum.Info, $"Data memory successfully saved to file {msxEntries.FileName}.");
                }
                catch (Exception ex)
                {
                    LogError("Saving downloaded data memory to file failed.", ex);
                }

                // decode record

                RecordData recData = null;
                // Decoding is done only when some consumer needs recData. If both CSV export and
                // the database are off, recData stays null.
                if (businessManager.Cfg.AdvacedConf.ExportToCSVConf.IsEnabled || businessManager.Cfg.ConnPars.ServerType != ServerTypeEnum.None)
                {
                    // A failed or terminated decode ends the run before any export, so nothing
                    // partial is written to CSV or the database.
                    if (DecodeData(DevIdent.DevType, data, out recData))
                    {
                        return;
                    }
                }

                // write to csv

                if (businessManager.Cfg.AdvacedConf.ExportToCSVConf.IsEnabled)
                {
                    try
                    {
                        CommonModel model = null;

                        // Multilogger and ULogger share one calculation path, and the RS logger
                        // has its own. Any other type leaves model null and is logged below.
                        if (DevIdent.DevType == DevType.Multilogger || DevIdent.DevType == DevType.ULogger)
                        {
                            Header header = Melvitia.Record.RecordDataTypes.Calculate.CalculateNewSeriesDeviceData.GetRecordHeader(recData);
                            List<object[]> dataGridSource = Melvitia.Record.RecordDataTypes.Calculate.CalculateNewSeriesDeviceData.CreateDataGridSource(header, null, recData, null);

                            model = new CommonModel(header, dataGridSource, recData.MinDateTime, recData.MaxDateTime, false);
                        }
                        else if (DevIdent.DevType == DevType.RSLogger)
                        {
                            Header header = Melvitia.Record.RecordDataTypes.Calculate.CalculateRSLoggerSeriesDeviceData.GetRecordHeader(recData);
                            List<object[]> dataGridSource = Melvitia.Record.RecordDataTypes.Calculate.CalculateRSLoggerSeriesDeviceData.CreateDataGridSource(header, null, recData);

                            model = new CommonModel(header, dataGridSource, recData.MinDateTime, recData.MaxDateTime, false);
                        }

                        if (model != null)
                        {
                            string csvPath;

                            if (msxEntries != null)
                            {
                                // The CSV file is placed next to the saved file with the same
                                // name, for example "x/rec.msx" becomes "x/rec.csv".
                                csvPath = Path.ChangeExtension(msxEntries.FileName, "csv");
                            }
                            else
                            {
                                // Without a saved file, the name is taken from the serial number
                                // information inside the prepared folder.
                                csvPath = Path.Combine(path, devIdent.SerialNumberInfo) + ".csv";
                            }

                            ConvertRecordDataTypeToCSV.DecimalSeparator csvDecimalSeparator = ConvertRecordDataTypeToCSV.DecimalSeparator.dot;
                            // Only an exact "," selects a comma, and every other configured value
                            // gives a point.
                            if (businessManager.Cfg.AdvacedConf.ExportToCSVConf.DecimalSeparator == ",")
                            {
                                csvDecimalSeparator = ConvertRecordDataTypeToCSV.DecimalSeparator.comma;
                            }

                            var rows = ConvertRecordDataTypeToCSV.Decode(model, csvDecimalSeparator);

                            // Only IOException is caught here. Other errors reach the outer
                            // handler, which logs them as a CSV export failure.
                            try
                            {
                                using (CsvFileWriter writer = new CsvFileWriter(csvPath, businessManager.Cfg.AdvacedConf.ExportToCSVConf.ValueSeparator))
                                {
                                    foreach (var row in rows)
                                    {
                                        writer.WriteRow(row);
                                    }

                                    Log(LogTypeEnum.Info, "Write to csv file is done.");
                                }
                            }
                            catch (IOException ex)
                            {
                                LogError("Write to csv file failed.", ex);
                            }
                        }
                        else
                        {
                            Log(LogTypeEnum.Error, $"{nameof(DeviceProcessor)}.{nameof(Execute)} Export to CSV doesn't support device type ({DevIdent.DevType}).");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log(LogTypeEnum.Error, $"{ProcessorInfo}: Export to CSV failed: {new ExcExplorer(ex).UserMessageWithAllMessages}");
                        Log(LogTypeEnum.Debug, $"{ProcessorInfo}: Export to CSV failed: {new ExcExplorer(ex).FullDebug}");
                    }
                }

                // store to DB

                if (businessManager.Cfg.ConnPars.ServerType != ServerTypeEnum.None)
                {
                    MSXDevType msxDevType;
                    switch (DevIdent.DevType)
                    {
                        case DevType.Multilogger:
                            msxDevType = MSXDevType.Multilogger;
                            break;

                        case DevType.RSLogger:
                            msxDevType = MSXDevType.RSLogger;
                            break;

                        case DevType.ULogger:
                            msxDevType = MSXDevType.ULogger;
                            break;
                        default:
                            throw new InvalidOperationException($"DeviceProcessor.Execute doesn't support device type ({DevIdent.DevType}).");
                    }

                    // StoreToDatabase returns true on failure or termination, which leaves the
                    // export flag false.
                    if (StoreToDatabase(businessManager.Cfg.ConnPars,
                                        recData,
                                        msxDevType,
                                        msxEntries == null ? $"Autodownloader Service - record downloaded from {PingResponse.SerialNumber} at {timeOfOperation.ToString("s")}" : msxEntries.FileName))
                    {
                        return;
                    }

                    isDataMemoryExportedToDB = true;
                    Log(LogTypeEnum.Info, "Data memory successfully exported to database.");
                }
                else
                {
                    // When no server is configured, the database step counts as done so that it
                    // does not fail the result.
                    isDataMemoryExportedToDB = true;
                }
            }
            catch (Exception ex_all)
            {
                Log(LogTypeEnum.Error, $"{ProcessorInfo}: Exception: {new ExcExplorer(ex_all).UserMessageWithAllMessages}");
                Log(LogTypeEnum.Debug, $"{ProcessorInfo}: Exception: {new ExcExplorer(ex_all).FullDebug}");
            }
            finally
            {
                Log(LogTypeEnum.Thread, $"{ProcessorInfo}: Ending thread...");

                // Errors from reporting are caught separately so they cannot escape the thread
                // from inside the finally block.
                try
                {
                    // set results
                    var res = new Result(System.DateTime.Now,
                                         isDataMemoryDownloaded &&
                                         isDataMemoryErased &&
                                         isDataMemorySavedToFile &&
                                         isDataMemoryExportedToDB);

                    resCtrlr.SetResult(devPlan.DevConf.DevIdent, res);
                    // The extra millisecond makes the next planned point fall strictly after the
                    // current time, so the run just finished is not scheduled again.
                    devPlan.CountNearestPoint(DateTime.Now.AddMilliseconds(1), res);
                }
                catch (Exception ex_all)
                {
                    Log(LogTypeEnum.Error, $"{ProcessorInfo}: Updating Results failed: {new ExcExplorer(ex_all).UserMessageWithAllMessages}");
                    Log(LogTypeEnum.Debug, $"{ProcessorInfo}: Updating Results failed: {new ExcExplorer(ex_all).FullDebug}");
                }
            }
        }

        /// <summary>
        /// This returns true only when the thread is terminated while it waits. The entry
        /// controller is polled every 50 ms.
        /// </summary>
        bool WaitForFreeInterface()
        {
            // The wait has no time limit, and only termination ends it without entering.
            while (!businessManager.IntfEquEntryController.CanEnter(this))
            {
                System.Threading.Thread.Sleep(50);
                if (Terminated)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This returns true when processing must stop: the autodetect or ping failed or was
        /// terminated, or the serial number differs from the expected one.
        /// </summary>
        bool CheckDevice()
        {
            // Autodetect Ping
            if (DevIdent is UnknownDeviceIdent unknownDeviceIdent)
            {
                // An unknown identity is resolved first, so the ping and the serial number check
                // below use the detected device identity.
                if (AutodetectPing(unknownDeviceIdent))
                {
                    return true;
                }
            }

            // Ping
            if (Ping())
            {
                return true;
            }

            // SN check
            if (!DevIdent.SerialNumber.HasValue)
            {
                DevIdent.SerialNumber = PingResponse.SerialNumber;
            }

            // A different unit on the same connection is rejected before any data is read or
            // erased.
            if (DevIdent.SerialNumber != PingResponse.SerialNumber)
            {
                BusinessLog.Append(LogTypeEnum.Warning, $"{ProcessorInfo} : Expected was device with serial number {DevIdent.SerialNumber} but {PingResponse.SerialNumber} was found. Process will not continue.");
                return true;
            }

            return false;
        }

        /// <summary>
        /// This returns true when processing must stop. On success devIdent is replaced by the
        /// identity that the device reported.
        /// </summary>
        bool AutodetectPing(UnknownDeviceIdent searchIdent)
        {
            OpResponseData OpResponseData;
            Exception exDoOperation;
            var result = DoOperation(searchIdent, OpType.AutodetectPing, null, out OpResponseData, out exDoOperation);

            if (Terminated || result == OperationProcessorResultEnum.Canceled)
            {
                return true;
            }
            else if (result == OperationProcessorResultEnum.Error)
            {
                LogAppendDelegate(LogTypeEnum.Error,
                                  string.Format($"{(LogInfo != string.Empty ? LogInfo + ": " : string.Empty)} DeviceIdentification: {DevIdent} Autodetect ping failed:{Environment.NewLine}{{0}}",
                                  new ExcExplorer(exDoOperation).UserMessageWithAllMessages));

                LogAppendDelegate(LogTypeEnum.Debug,
                                  string.Format($"{(LogInfo != string.Empty ? LogInfo + ": " : string.Empty)} DeviceIdentification: {DevIdent} Autodetect ping failed:{Environment.NewLine}{{0}}",
                                  new ExcExplorer(exDoOperation).FullDebug));

                return true;
            }

            // create new device ident

            // CommService should the same response return no matter what ...
            System.Diagnostics.Debug.Assert(DevIdent is UnknownDeviceIdent);

            devIdent = (OpResponseData as AutodetectPingResponseData).DevIdent;

            return false;
        }

        /// <summary>
        /// This returns true when processing must stop. On success pingResponse is set, and the
        /// later steps read the serial number and description from it.
        /// </summary>
        bool Ping()
        {
            OpResponseData OpResponseData;
            Exception exDoOperation;
            var result = DoOperation(DevIdent, OpType.Ping, null, out OpResponseData, out exDoOperation);

            if (Terminated || result == OperationProcessorResultEnum.Canceled)
            {
                return true;
            }
            else if (result == OperationProcessorResultEnum.Error)
            {
                LogAppendDelegate(LogTypeEnum.Error,
                                  string.Format($"{(LogInfo != string.Empty ? LogInfo + ": " : string.Empty)} DeviceIdentification: {DevIdent} Ping failed:{Environment.NewLine}{{0}}",
                                  new ExcExplorer(exDoOperation).UserMessageWithAllMessages));

                LogAppendDelegate(LogTypeEnum.Debug,
                                  string.Format($"{(LogInfo != string.Empty ? LogInfo + ": " : string.Empty)} DeviceIdentification: {DevIdent} Ping failed:{Environment.NewLine}{{0}}",
                                  new ExcExplorer(exDoOperation).FullDebug));

                return true;
            }

            // CommService should the same response return no matter what ...
            System.Diagnostics.Debug.Assert(OpResponseData is IPingResponseData);

            pingResponse = OpResponseData as IPingResponseData;
            return false;
        }

        /// <summary>
        /// XXX/SN_nnn
        /// XXX/ pGG
        /// </summary>
        string PreparePath()
        {
            try
            {
                switch (businessManager.Cfg.FileStorerConf.SubfolderBy)
                {
                    case FileStorerSubfolderByEnum.SN:
                        return PreparePath(businessManager.Cfg.FileStorerConf.DestFolder,
                                           PingResponse.SerialNumber);

                    default:

                        var destDir = PingResponse.DeviceDescription;

                        if (destDir != null)
                        {
                            destDir = ToFolderName(destDir);
                        }

                        // A description with nothing usable in it falls back to the device type
                        // name plus the serial number, for example "ULogger 1234".
                        if (destDir == string.Empty)
                        {
                            destDir = TurtleConsts.Instance.DeviceTypesNames.DevTypeToName(DevIdent.DevType) + " " + PingResponse.SerialNumber.ToString();
                        }

                        return PreparePath(businessManager.Cfg.FileStorerConf.DestFolder,
                                          destDir);
                }
            }
            catch (Exception ex)
            {
                // Any failure is wrapped so the log states which step failed. The exception
                // reaches the outer handler and ends the run.
                throw new Exception("Can not prepare destination path.", ex);
            }
        }

        /// <summary>
        /// Each character that is not allowed in a file name becomes '_', for example "a/b" becomes
        /// "a_b". A name made only of dots and spaces, such as " .. ", returns an empty string.
        /// </summary>
        private static string ToFolderName(string name)
        {
            var invalidChars = Path.GetInvalidFileNameChars();
            var chars = name.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalidChars, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }

            var result = new string(chars);
            // Only the emptiness test trims the name. A non-empty result is returned with its
            // original leading and trailing spaces and dots.
            return result.Trim().Trim('.').Trim().Length == 0 ? string.Empty : result;
        }

        protected override IPingResponseData PingResponse => pingResponse;
    }
}
