using System;
using System.IO;
using System.Text;
using System.Threading;
using Melvitia.ObtaZa;
using Melvitia.ObtaZaStorers;
using Melvitia.ObtaZaStorers.Common;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.Multilogger;
using Melvitia.RecordCodecs.RSLogger;
using Melvitia.RecordCodecs.ULogger;
using Melvitia.ServiceUtils;
using Melvitia.Types;

namespace Melvitia.CommServiceOperationProcessorForServices
{
	#region Operation processor.

	#region ThreadWithDataRecordProcessing

	public abstract class ThreadWithDataRecordProcessing : ThreadWithDoOperation
	{
		#region Abstract protected

		protected abstract DeviceIdent DevIdent { get; }

		protected abstract IPingResponseData PingResponse { get; }

		#endregion

		#region Virtuals protected

		protected virtual SecureCommCredentials SecureCommCredentials
		{
			get { return null; }
		}

		#endregion

		#region Protected methods

		protected string LogHeader
		{
			get
			{
				string devDescription = "Unknown at this moment.";
				if (PingResponse != null)
				{
					if (PingResponse.DeviceDescription != null)
						devDescription = PingResponse.DeviceDescription;
				}
				StringBuilder sb = new StringBuilder();
				if (LogInfo != null && LogInfo != string.Empty)
					sb.AppendLine(LogInfo);
				sb.AppendLine(DevIdent.ToString())
					.AppendLine(string.Format("Device Description: {0}", devDescription));
			    return sb.ToString();
			}
		}

		protected void LogError(string WhatFailedDesc, Exception e)
		{
			StringBuilder sb = new StringBuilder()
				.AppendLine(LogHeader)
				.AppendLine();

			if (WhatFailedDesc != null && WhatFailedDesc != string.Empty)
				sb.AppendLine(WhatFailedDesc).AppendLine();

		    string logMsgBegin = sb.ToString();
			LogAppendDelegate(LogTypeEnum.ErrorToUser, new StringBuilder(logMsgBegin)
                .AppendLine(new ExcExplorer(e).UserMessageWithAllMessages)
                .ToString());
			LogAppendDelegate(LogTypeEnum.Debug, new StringBuilder(logMsgBegin)
                .AppendLine(new ExcExplorer(e).FullDebug)
                .ToString());
		}

		protected void Log(LogTypeEnum logType, string msg)
		{
			msg = msg == null ? string.Empty : msg;
			LogAppendDelegate(logType, new StringBuilder().AppendLine(LogHeader).AppendLine().AppendLine(msg).ToString());
		}

		protected bool ReadDevRecord(out OpResponseData responseData)
		{
			Exception error;
			OperationProcessorResultEnum doOpRes = DoOperation(DevIdent, OpType.ReadRecordInDataMemory, null,
				out responseData, out error, SecureCommCredentials);

            if (Terminated || doOpRes == OperationProcessorResultEnum.Canceled)
			{
				if (DevIdent.DevType == DevType.Multilogger)
					Thread.Sleep(5000);	// 5 seconds

				return true;
			}

			if (doOpRes == OperationProcessorResultEnum.Error)
			{
				LogAppendDelegate(LogTypeEnum.ErrorToUser, string.Format("{0} DeviceIdentification: {1} Read data memory failed:"
					+ Environment.NewLine + "{2}",
					LogInfo != string.Empty ? LogInfo + ": " : string.Empty, DevIdent.ToString(), new ExcExplorer(error).UserMessageWithAllMessages));

				LogAppendDelegate(LogTypeEnum.Debug, string.Format("{0} DeviceIdentification: {1} Read data memory failed:" 
					+ Environment.NewLine + "{2}",
					LogInfo != string.Empty ? LogInfo + ": " : string.Empty, DevIdent.ToString(), new ExcExplorer(error).FullDebug));
				return true;
			}	// if (doOpRes == OperationProcessorResultEnum.Error)

			return false;
		}

		protected bool EraseDevRecord()
		{
			OpResponseData responseData;
            Exception error;
			OperationProcessorResultEnum doOpRes = DoOperation(DevIdent, OpType.EraseRecordInDataMemory, null, out responseData, out error, SecureCommCredentials);

			if (DevIdent.DevType == DevType.RSLogger)
				Thread.Sleep(5000);	// 5 seconds

			if (Terminated || doOpRes == OperationProcessorResultEnum.Canceled)
			{
				return true;
			}

			if (doOpRes == OperationProcessorResultEnum.Error)
			{
				LogAppendDelegate(LogTypeEnum.ErrorToUser, string.Format("{0} DeviceIdentification: {1} Erase data memory failed:" 
                    + Environment.NewLine + "{2}",
					LogInfo != string.Empty ? LogInfo + ": " : string.Empty, DevIdent.ToString(), new ExcExplorer(error).UserMessageWithAllMessages));

                LogAppendDelegate(LogTypeEnum.Debug, string.Format("{0} DeviceIdentification: {1} Erase data memory failed:"
					+ Environment.NewLine + "{2}",
					LogInfo != string.Empty ? LogInfo + ": " : string.Empty, DevIdent.ToString(), new ExcExplorer(error).FullDebug));
				return true;
			}	// if (doOpRes == OperationProcessorResultEnum.Error)

			return false;
		}

		#endregion

		#region Other protected methods

		protected static string PreparePath(string dataFilesRootDir, string subfolder)
		{
			string path = MSXEntries.MakePath(dataFilesRootDir, subfolder);
			CheckAndCreatePath(path);
			return path;
		}	// PreparePath

		protected static string PreparePath(string dataFilesRootDir, int sn)
		{
			string path = MSXEntries.MakePath(dataFilesRootDir, sn);
			CheckAndCreatePath(path);
			return path;
		}	// PreparePath

        protected static void CheckAndCreatePath(string path)
		{
			try
			{
				Path.GetFullPath(path);
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Bad data files folder path. Possibly wrong configuration. '{0}': {1}", path, ex.Message), ex);
			}

			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);
		}	// CheckAndCreatePath

		protected bool DecodeData(DevType devType, OpResponseData readDevRecordResponseData, out RecordData recordData)
		{
			recordData = null;

			try
			{
				Codec codec;
				switch (devType)
				{
                    case DevType.Multilogger:
						{
							MultiloggerReadDataMemoryResponseData multiloggerReadDataMemoryResponseData = readDevRecordResponseData as MultiloggerReadDataMemoryResponseData;
							codec = new CodecMultilogger(multiloggerReadDataMemoryResponseData.Data,
								multiloggerReadDataMemoryResponseData.ReadConfData.ConfData);
						}
						break;

					case DevType.RSLogger:
						{
							RSLoggerReadDataMemoryResponseData rsLoggerReadDataMemoryResponseData = readDevRecordResponseData as RSLoggerReadDataMemoryResponseData;
							codec = new CodecRSLogger(rsLoggerReadDataMemoryResponseData.Data,
								rsLoggerReadDataMemoryResponseData.ReadConfData.ConfData, rsLoggerReadDataMemoryResponseData.ReadConfDataRSLogger.FwVer);
						}
						break;

					case DevType.ULogger:
						{
							ULoggerReadDataMemoryResponseData uloggerReadDataMemoryResponseData = readDevRecordResponseData as ULoggerReadDataMemoryResponseData;
							codec = new CodecULogger(uloggerReadDataMemoryResponseData.Data,
								uloggerReadDataMemoryResponseData.ReadConfData.ConfData,
								fwVerArr: uloggerReadDataMemoryResponseData.ReadConfData.FwVerArr);
						}
						break;

					default:
						throw new InvalidOperationException(string.Format(
							"{0}.{1} doesn't support device type ({2}).", "ThreadWithDataRecordProcessing", "DecodeData", DevIdent.DevType));

				}	// switch (devType)

				if (Decode(codec))
					return true;

				recordData = codec.RecordData;
			}
			catch (Exception e)
			{
				LogError("Decoding data memory failed", e);
				return true;
			}

			return false;
		}	// DecodeData
		
		private bool Decode(Codec codec)
		{
			try
			{
				if (codec.Decode() == false)
				{
					throw new Exception(string.Format("Decoding of record failed: {0}", codec.ErrorReportsToString()));
				}
				else
				{
					if (codec.RecordData.Devices.Count == 0)
					{
						Log(LogTypeEnum.Info, "Data memory is empty");
						return true;
					}

					Log(LogTypeEnum.Trace, "Record successfully decoded");
				}	// if decoded
			
			}
			catch (Exception e)
			{
				LogError("Decoding data memory failed", e);
				return true;
			}
			return false;
		}	// Decode

		protected bool StoreToDatabase(ConnPars ConnPars, RecordData recordData, MSXDevType devType, string sourceName)
		{
			try
			{
				CdbDataStorer cdbDataStorer = CdbDataStorer.Create(new Cdb(ConnPars), recordData, devType, sourceName);
				cdbDataStorer.Init();

				do
				{
					if (Terminated)
					{
						Log(LogTypeEnum.Info, string.Format("Storing to database interrupted by violence at {0}%.", cdbDataStorer.Progress));
						return true;
					}	// if (Terminated)

					cdbDataStorer.ProcessPart();
				} while (cdbDataStorer.State == CdbStorerStateEnum.InProgress);

				if (cdbDataStorer.State != CdbStorerStateEnum.Done)
				{
					Log(LogTypeEnum.ErrorToUser, string.Format("Storing to database failed at {0}% : {1}",
						cdbDataStorer.Progress, cdbDataStorer.ErrorMsg));
					return true;
				}	// if storing failed
							
				CdbStorerResult cdbRes = cdbDataStorer.StoreResult;
				Log(LogTypeEnum.Success, new StringBuilder().AppendLine("Storing to database successfully done:")
					.AppendLine("inserted/ignored")
					.AppendFormat("devices {0}/{1} ", cdbRes.Devs.Inserted, cdbRes.Devs.Ignored)
					.AppendFormat("channels {0}/{1}", cdbRes.Chans.Inserted, cdbRes.Chans.Ignored)
					.AppendFormat("samples {0}/{1}", cdbRes.Samples.Inserted, cdbRes.Samples.Ignored)
					.ToString());
			}
			catch (Exception e)
			{
				LogError("Storing data memory to database failed.", e);
				return true;
			}

			return false;
		}

		#endregion

	}	// ThreadWithDataRecordProcessing
	#endregion

	#endregion

}	// Melvitia.CommServiceOperationProcessorForServices
