/*
 * Runs as the thread for one connected multilogger. It downloads the data memory, optionally
 * erases it on the device, saves it as an MSX file, decodes it and exports the records to the
 * database. The BusinessBase steps ReadDevRecord, EraseDevRecord, DecodeData and StoreToDatabase
 * each return true on failure. A failure in reading, decoding or storing ends the thread, while a
 * failed file save does not.
 */
using System;
using System.Text;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommServiceOperationProcessorForServices;
using Melvitia.DataLinkCommon;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs;
using Melvitia.ServiceUtils;
using Melvitia.Threading;
using Melvitia.Types;
using System.Threading;

//==========================================================================
namespace Melvitia.DataLinkBusiness
{
  /// <summary>
  /// RecordProcessor class
  /// </summary>
  public class RecordProcessor : BusinessBase
  {
    /// <summary>
    /// C'tor
    /// </summary>
    /// <param name="letter">Device connected letter</param>
    /// <param name="ident">Device identification</param>
    /// <param name="cache">Multilogger cache</param>
    /// <param name="pingResponseData">Ping response data</param>
    public RecordProcessor(DeviceConnectedLetter letter, DeviceIdent ident, MultiloggerCache cache, MultiloggerPingResponseData pingResponseData)
      : base(letter, ident, cache, pingResponseData)
    {
    }

    /// <summary>
    /// Used as the thread name and as the prefix of this thread's BusinessLog lines.
    /// </summary>
    protected override string BusinessInfo
    {
      get { return string.Format("Business for tunnel (record processor) ({0})", letter.TunnelEndpointsInfo); }
    }

    /// <summary>
    /// Thread body
    /// </summary>
    protected override void Execute()
    {
      Thread.CurrentThread.Name = BusinessInfo;
      BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: Starting thread...", BusinessInfo));

      try
      {
        BusinessLog.Append(LogTypeEnum.Info, string.Format("{0} : Multilogger {1} - {2} : Starting data memory download.", BusinessInfo, pingResponse.SerialNumber, pingResponse.DeviceDescription));
        OpResponseData operationBaseResponseData;
        if (ReadDevRecord(out operationBaseResponseData))
          return;

        // The cast expects ReadDevRecord to have produced multilogger data-memory response data;
        // any other type throws InvalidCastException, which the outer catch logs.
        MultiloggerReadDataMemoryResponseData multiloggerReadDataMemoryResponseData = (MultiloggerReadDataMemoryResponseData)operationBaseResponseData;

        BusinessLog.Append(LogTypeEnum.Info, string.Format("{0} : Multilogger {1} - {2} : Data memory successfully downloaded.", BusinessInfo, pingResponse.SerialNumber, pingResponse.DeviceDescription));

        // Both clocks are read once, right after the download. Local time goes into the MSX file
        // and the database source text, and UTC is stored in the cache after a successful export.
        DateTime historyDateTimeMovedToPast = DateTime.Now;
        DateTime historyDateTimeMovedToPastUtc = DateTime.UtcNow;

        // Erasing is controlled by the decoded configuration held in the cache, so DecodedConfig
        // must already be set or this line throws.
        if (cache.DecodedConfig.XPort.DataLink.EraseMemory)
        {
          // A false result means the erase worked; a failed erase is not reported here and
          // processing goes on.
          if (!EraseDevRecord())
            BusinessLog.Append(LogTypeEnum.Info, string.Format("{0} : Multilogger {1} - {2} : Data memory successfully erased.", BusinessInfo, pingResponse.SerialNumber, pingResponse.DeviceDescription));
        }

        //saving downloaded data to file
        MSXEntries msx;
        // Saving the file is best-effort: any failure, including path preparation, leaves msx null
        // and is logged, and decoding and export still run.
        try
        {
          string path;
          try
          {
            path = ThreadWithDataRecordProcessing.PreparePath(DataLinkConfig.Instance.DataFilesRootDir, cache.SN);
          }
          catch (Exception ex)
          {
            // This wraps the path error so the log names the failing step, and the original error
            // is kept as the inner exception.
            throw new Exception("Can not prepare destination path.", ex);
          }

          msx = MsxMultiloggerHelper.DataMemoryToMsxEntries(multiloggerReadDataMemoryResponseData.Data, multiloggerReadDataMemoryResponseData.ReadConf.ConfData,
            multiloggerReadDataMemoryResponseData.ReadConf.FwVerArr, multiloggerReadDataMemoryResponseData.ReadConf.DeviceInfoData,
            path, cache.SN, historyDateTimeMovedToPast, GetPCInfo(), ProgramID.DATALINK, pingResponse.DeviceDescription ?? "");
          MSXStorage.SaveToFileResultByException(msx);
          Log(LogTypeEnum.Info, string.Format("Data memory successfully saved to file \"{0}\".", msx.FileName));
        }
        catch (Exception ex)
        {
          msx = null;
          LogError("Saving downloaded data memory to file failed.", ex);
        }

        //decoding
        RecordData decodedData = null;
        // A true result ends the thread before anything reaches the database.
        if (DecodeData(DevType.Multilogger, multiloggerReadDataMemoryResponseData, out decodedData))
          return;

        //save to database
        if (StoreToDatabase(DataLinkConfig.Instance.ConnPars, decodedData, MSXDevType.Multilogger, msx == null
          ? string.Format("{0} record downloaded from {1} at {2}", DatalinkCdbSource, cache.SN, historyDateTimeMovedToPast.ToString("s"))
          : msx.FileName))
          return;
        BusinessLog.Append(LogTypeEnum.Info, string.Format("{0} : Multilogger {1} - {2} : Data memory successfully exported to database.", BusinessInfo, pingResponse.SerialNumber, pingResponse.DeviceDescription));

        // This is set only after a successful export, so a failed run leaves the previous history
        // timestamp unchanged.
        cache.LastHistoryProcessedUtc = historyDateTimeMovedToPastUtc;
      }
      catch (Exception e)
      {
        // Each exception is logged twice: the message chain at Error and the full debug detail at
        // EXCEPTION.
        BusinessLog.Append(LogTypeEnum.Error, string.Format("{0}: Exception: {1}", BusinessInfo, new ExcExplorer(e).UserMessageWithAllMessages));
        BusinessLog.Append(LogTypeEnum.EXCEPTION, string.Format("{0}: Exception: {1}", BusinessInfo, new ExcExplorer(e).FullDebug));
      }
      finally
      {
        BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: Ending thread...", BusinessInfo));
      }
    }


    public string GetPCInfoToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendLine("Operation system:");
      sb.AppendLine(Environment.OSVersion.ToString());
      sb.AppendLine("Program name:");
      sb.AppendLine(string.Format("DataLing service {0}", EvdaVan.ConvertUtils.ProgramVersion.GetVersionToString()));
      sb.AppendLine(string.Format("Program ID: {0}", ProgramID.DATALINK.ToString()));

      return sb.ToString();
    }

    public byte[] GetPCInfo()
    {
      // The bytes depend on the system's default encoding, so the same text can encode differently
      // on other machines.
      return Encoding.Default.GetBytes(GetPCInfoToString());
    }
  }
}
