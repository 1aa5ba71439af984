using System;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Types;

namespace Melvitia.DataLinkBusiness
{
  public static class DataLinkConsts
  {
    public const EepromSectionsEnum CFG_PAGES_ENUM = EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT;
    public static readonly System.Collections.BitArray CFG_PAGES_MASK = EepromSectionPagesHelper.GetPageFlags(CFG_PAGES_ENUM);
    /// <summary>
    /// Firmware (as the ping reports it) from which the device states tell the battery state.
    /// </summary>
    public static readonly byte[] FW_VER_XPORT_FROM_BATTERY = { 0x02, 0x00 };
  }

  public class MultiloggerCache
  {
    public MultiloggerCache(int SN)
    {
      this.SN = SN;
      NConf = -1;
      LastOnlineProcessedUtc = null;
      LastHistoryProcessedUtc = null;
    }

    public int SN { get; private set; }
    public bool LockedForProcessing { get; set; }

    public int NConf { get; private set; }
    public byte[] RawConfig { get; private set; }
    public ConfigurationMultiLogger DecodedConfig { get; private set; }

    /// <summary>
    /// Business that is processing it right now.
    /// </summary>
    public bool BusinessInProgress { get; set; }

    /// <summary>
    /// Last time the online data was successfully processed in Universal UTC
    /// </summary>
    public DateTime? LastOnlineProcessedUtc { get; set; } //universal UTC

    /// <summary>
    /// Last time the history data was successfully processed in Universal UTC
    /// </summary>
    public DateTime? LastHistoryProcessedUtc { get; set; } //universal UTC

    public bool JustCreated
    {
      get { return NConf < 0; }
    }

    public void SetConfig(MultiloggerReadConfResponseData responseData)
    {
      RawConfig = responseData.ConfData;

      //decode configuration
      //log message handler
      LogMessageEventHandler logMessageEvHndl = null;
      ConfigurationBuilderMultilogger configBoolder = new ConfigurationBuilderMultilogger(logMessageEvHndl);

      //decode configuration from bytes
      DecodedConfig = new ConfigurationMultiLogger();
      ConfigurationBuilderError err;
      if (!configBoolder.Decode(RawConfig, 0, DecodedConfig, DataLinkConsts.CFG_PAGES_ENUM, new FirmwareMelvitiaType(responseData.FwVerArr), out err))
        throw new Exception(string.Format("Decoding of configuration failed: {0}", err.ToString()));

      NConf = DecodedConfig.ConfNumber;
    }
  }
}
