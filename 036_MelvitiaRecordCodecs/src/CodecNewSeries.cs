using System;
using Melvitia.Configuration.Types;
using Melvitia.Errors;
using EvdaVan.ConvertUtils;

namespace Melvitia.RecordCodecs
{
  public abstract class CodecNewSeries : Codec
  {
    protected byte[] rawDevInfo;
    protected bool decodeDevInfoRequested;

    protected RawDataHelperNewSeries rawDataHelper;
    protected DataCreatorNewSeries dataCreator;

    protected ushort lastAlarms1;
    protected ushort lastAlarms2;
    protected ushort lastAState;
    protected byte lastConfigNumber;

    protected DeviceNewSeries lastAddedDevice;
    protected ChannelNewSeries lastAddedAlarmChannel;
    protected ushort lastEnableAlarmsFlags;

    protected int lastAddedBinaryChannelsCount;
    protected int lastAddedBinaryChannelsIndex;
    protected ushort lastAddedBinaryChannelsFlags;

    protected int lastAddedAnalogChannelsCount;
    protected int lastAddedAnalogChannelsIndex;
    protected ushort lastAddedAnalogChannelsFlags;
    protected int lastPageAnalogChannelsCount;
    protected ushort lastPageAnalogChannelsFlags;

    protected ushort lastAnalogEnableInterruptFlags;
    protected ushort lastAnalogForcedInterruptFlags;

    protected int lastAddedAnalogSamplesCount;
    protected int lastAddedAnalogSamplesIndex;

    protected abstract ushort GetAStateBinaryChannelBit(MSBaseChannel configChannel);
    protected abstract int RecordIntervalToSeconds(byte recordInterval);
    protected abstract bool GetAnalogAverageFlagFromRecordMode(byte recordMode);
    protected abstract bool GetFixedRecordFlagFromRecordMode(byte recordMode);
    protected abstract void CreateNewConfig();
    protected abstract void AddNewDevice(byte configNumber);
    protected abstract void AddNewAlarmChannel();
    protected abstract void AddNewBinaryChannels();
    protected abstract void AddNewAnalogChannels(bool analogAverage);
    protected abstract void UpdateEnableAlarmsFlags();
    protected abstract void DecodeAlarmSample(bool onChangeOnly, DateTime dateTime, AlarmActions alarmAction, ushort oldAlarms1, ushort newAlarms1, ushort oldAlarms2, ushort newAlarms2, ushort oldAState, ushort newAState);
    protected abstract void DecodeBinarySamples(bool onChangeOnly, bool interrupt, DateTime dateTime, ushort oldAlarms1, ushort newAlarms1, ushort oldAlarms2, ushort newAlarms2, ushort oldStatusWord, ushort newStatusWord);

    protected void CreatePageIndexes()
    {
      pageIndexes.Clear();

      int pageSize = rawDataHelper.RecordPage.Area.Size;
      int pageCount = 0;
      int length = rawData.Length % pageSize;
      if (length == 0)
      {
        length = rawData.Length;
      }
      else
      {
        length = rawData.Length - length;
        ErrorReports.Add(new ErrorReport(length, ErrorCodes.Page_IncompleteSize));
      }
      var pageMarkPartArea = rawDataHelper.RecordPage.MarkPart.Area;
      var pageMarkFullArea = rawDataHelper.RecordPage.MarkFull.Area;
      UInt16 pageMarkPartValue = rawDataHelper.RecordPage.MarkPart.Value;
      UInt32 pageMarkFullValue = rawDataHelper.RecordPage.MarkFull.Value;
      UInt16 headSimpleMarkPartValue = rawDataHelper.HeadSimple.MarkPart.Value;
      UInt16 headExtendMarkPartValue = rawDataHelper.HeadExtend.MarkPart.Value;

      for (pageCount = 0; pageCount < length; pageCount += pageSize)
      {
        int index = pageCount;

        //kontrola zda je nějaká data v zařízení dostupná
        UInt32 mfull = RawDataHelperNewSeries.GetUInt32(rawData, index, pageMarkFullArea);
        if (RawDataHelperNewSeries.GetByte(rawData, index, pageMarkPartArea) != pageMarkPartValue && mfull != pageMarkFullValue)
        {
          UInt16 mpart = RawDataHelperNewSeries.GetUInt16(rawData, index, pageMarkPartArea);
          if (mpart == headSimpleMarkPartValue || mpart == headExtendMarkPartValue)
            pageIndexes.Add(index);
          else
            //je nějaká data ale nezačíná stránkou
            ErrorReports.Add(new ErrorReport(index, ErrorCodes.Page_NotEnabledDetailMAven));
        }
        else
          //žádná data neexistují datalogger je na konci
          ErrorReports.Add(new ErrorReport(index, ErrorCodes.Page_MArkEND));
      }

      RawDataArea pageNumberArea = rawDataHelper.RecordPage.PageNumberArea;
      pageIndexes.Sort((x, y) =>
      {
        int xNumber = RawDataHelperNewSeries.GetUInt16(rawData, x, pageNumberArea);
        int yNumber = RawDataHelperNewSeries.GetUInt16(rawData, y, pageNumberArea);
        return xNumber.CompareTo(yNumber);
      });
    }

    protected int GetLastDeviceId()
    {
      int count = RecordData.Devices.Count;
      if (count <= 0)
      {
        return 0;
      }
      return RecordData.Devices[count - 1].Id;
    }

    protected int GetLastChannelId()
    {
      int count = RecordData.Channels.Count;
      if (count <= 0)
      {
        return 0;
      }
      return RecordData.Channels[count - 1].Id;
    }

    private void DecodeSimpleHead(bool pageFirst, out DateTime dateTime, out int intervalSeconds, out bool analogAverage, out bool fixedRecord)
    {
      byte configNumber = RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadSimple.ConfigNumberArea);
      UInt16 alarms1 = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadSimple.Alarm1StatesArea);
      UInt16 alarms2 = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadSimple.Alarm2StatesArea);
      UInt16 aState = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadSimple.AStateArea);

      byte interval = RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadSimple.IntervalArea);
      UInt16 channelsOrder = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadSimple.ChannelsOrderArea);
      byte recordMode = RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadSimple.RecordModeArea);
      bool recordingEnabled = (RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadSimple.PageDescriptionArea) & 0x01) == 0x00;
      dateTime = RawDataHelperNewSeries.GetDateTime(rawData, rawDataIndex, rawDataHelper.HeadSimple.DateAndTimeArea);
      intervalSeconds = RecordIntervalToSeconds(interval);
      analogAverage = GetAnalogAverageFlagFromRecordMode(recordMode);
      fixedRecord = GetFixedRecordFlagFromRecordMode(recordMode);

      lastPageAnalogChannelsFlags = channelsOrder;
      lastPageAnalogChannelsCount = Codec.CountBits(lastPageAnalogChannelsFlags);

      if (pageFirst)
      {
        CreateNewConfig();
        AddNewDevice(configNumber);
        AddNewAlarmChannel();
        AddNewBinaryChannels();
        AddNewAnalogChannels(analogAverage);
        UpdateEnableAlarmsFlags();
      }
      //kontrola zda jsou obsaše nové nebo stejné kanály x popisu v hlavičce záznamu
      if (lastPageAnalogChannelsFlags != this.lastAddedAnalogChannelsFlags)
      {
        this.ErrorReports.Add(new ErrorReport(this.rawDataIndex, ErrorCodes.Page_ChannelOrderMismatch));
      }

      if (pageFirst || recordingEnabled || lastRecordTerminated)
      {
        lastRecordTerminated = false;
        DecodeAlarmSample(false, dateTime, AlarmActions.RecOn, alarms1, alarms1, alarms2, alarms2, aState, aState);
        DecodeBinarySamples(false, true, dateTime, alarms1, alarms1, alarms2, alarms2, aState, aState);
      }

      //zapamentovani predesle konfigurace pro porovnaní referencí
      this.lastConfigNumber = configNumber;
      this.lastAlarms1 = alarms1;
      this.lastAlarms2 = alarms2;
      this.lastAState = aState;

      rawDataIndex += this.rawDataHelper.HeadSimple.Area.Size;
    }

    public CodecNewSeries(byte[] rawData, byte[] rawConfig, byte[] rawDevInfo, byte[] rawRecInfo, bool decodeDevInfoRequested)
      : base(rawData, rawConfig, rawRecInfo)
    {
      this.rawDevInfo = rawDevInfo;
      this.decodeDevInfoRequested = decodeDevInfoRequested;
    }
  }
}
