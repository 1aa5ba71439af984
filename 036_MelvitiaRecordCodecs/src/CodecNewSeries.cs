/*
 * Decodes a logger's raw memory image into devices, channels and samples. Decode splits rawData
 * into fixed-size pages, sorts them by page number and walks each one with DecodePage, which reads
 * a simple or extended head and then a run of marked records and unmarked analog value blocks.
 * Fields named last* carry state across records and pages: the previous alarm and state words, the
 * current analog channel range, interrupt masks and the range of the most recent analog block. The
 * byte layout and sample objects come from rawDataHelper and dataCreator, which this class reads
 * but never assigns, and device-specific work goes through the abstract hooks.
 */
using System;
using System.Linq;
using Melvitia.Configuration.Types;
using Melvitia.Errors;
using Melvitia.Types;
using EvdaVan.ConvertUtils;

namespace Melvitia.RecordCodecs
{
  public abstract class CodecNewSeries : Codec
  {
    protected byte[] rawDevInfo;
    protected bool decodeDevInfoRequested;

    /// <summary>
    /// Supplies the byte areas and mark values for every record kind; nothing here assigns it, and
    /// CreatePageIndexes dereferences it, so it must be set before Decode runs.
    /// </summary>
    protected RawDataHelperNewSeries rawDataHelper;
    /// <summary>
    /// Builds analog samples in DecodeAnalogSamples; the result is cast to AnalogSample there, so
    /// it must create AnalogSample-derived objects.
    /// </summary>
    protected DataCreatorNewSeries dataCreator;

    /// <summary>
    /// Alarm and state words from the last head, binary or mute record; they are the old side of
    /// each transition passed to the hooks, and the alarm words also set the alarm bits of new
    /// analog samples.
    /// </summary>
    protected ushort lastAlarms1;
    protected ushort lastAlarms2;
    protected ushort lastAState;
    /// <summary>
    /// Config number of the previous head; an extended head with a different number rebuilds config
    /// and channels.
    /// </summary>
    protected byte lastConfigNumber;

    protected DeviceNewSeries lastAddedDevice;
    protected ChannelNewSeries lastAddedAlarmChannel;
    /// <summary>
    /// Mask by physical channel bit: an analog sample's alarm states stay false wherever its bit is
    /// clear.
    /// </summary>
    protected ushort lastEnableAlarmsFlags;

    protected int lastAddedBinaryChannelsCount;
    protected int lastAddedBinaryChannelsIndex;
    protected ushort lastAddedBinaryChannelsFlags;

    /// <summary>
    /// Position and count of the current analog channels inside RecordData.Channels; sample blocks
    /// search only this range, and the flags are compared with a simple head's channel order.
    /// </summary>
    protected int lastAddedAnalogChannelsCount;
    protected int lastAddedAnalogChannelsIndex;
    protected ushort lastAddedAnalogChannelsFlags;
    /// <summary>
    /// Channel-order mask of the current page and its bit count; each sample block carries one
    /// value per set bit, in ascending physical number.
    /// </summary>
    protected int lastPageAnalogChannelsCount;
    protected ushort lastPageAnalogChannelsFlags;

    /// <summary>
    /// A clear bit in the enable mask means that channel's samples are never flagged as
    /// interrupted; a set bit in the forced mask flags the channel's next sample, after which
    /// DecodeAnalogSamples clears it.
    /// </summary>
    protected ushort lastAnalogEnableInterruptFlags;
    protected ushort lastAnalogForcedInterruptFlags;

    /// <summary>
    /// Index and count in RecordData.Samples of the most recent analog block, used for the interval
    /// test of the next block and for alarm fix-ups by a following binary record.
    /// </summary>
    protected int lastAddedAnalogSamplesCount;
    protected int lastAddedAnalogSamplesIndex;

    /// <summary>
    /// When channels must be rebuilt, the head decoders call CreateNewConfig, AddNewDevice,
    /// AddNewAlarmChannel, AddNewBinaryChannels, AddNewAnalogChannels and UpdateEnableAlarmsFlags
    /// in that order.
    /// </summary>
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
    /// <summary>
    /// Both receive old and new alarm and state words; head calls pass equal old and new values,
    /// record calls pass the stored last* words as the old side.
    /// </summary>
    protected abstract void DecodeAlarmSample(bool onChangeOnly, DateTime dateTime, AlarmActions alarmAction, ushort oldAlarms1, ushort newAlarms1, ushort oldAlarms2, ushort newAlarms2, ushort oldAState, ushort newAState);
    protected abstract void DecodeBinarySamples(bool onChangeOnly, bool interrupt, DateTime dateTime, ushort oldAlarms1, ushort newAlarms1, ushort oldAlarms2, ushort newAlarms2, ushort oldStatusWord, ushort newStatusWord);
    /// <summary>
    /// Read by the extended head in place of the head bytes that the simple head decodes.
    /// </summary>
    protected abstract int ConfigRecordIntervalSeconds { get; }
    protected abstract bool ConfigAnalogAverage { get; }
    protected abstract bool ConfigFixedRecord { get; }

    //index za koncem aktualni stranky
    protected int rawDataTail;

    //posledni skutecny a platny cas vzorku kazdeho kanalu (podle fyzickeho cisla)
    private readonly System.Collections.Generic.Dictionary<int, DateTime[]> lastSampleTimes = new System.Collections.Generic.Dictionary<int, DateTime[]>();

    //vzorky kanalu se stejnym casem posouva o 100 ms, nejvyse do 900 ms; vraci false, kdyz se vzorek uz nezapise
    protected bool FixDateTimeForNewSample(int channelNumber, ref DateTime dateTime)
    {
      // last[0] is the shifted time last handed out for the channel and last[1] the raw time it
      // came from; a repeat of last[1] is placed 100 ms after last[0].
      DateTime[] last;
      if (lastSampleTimes.TryGetValue(channelNumber, out last) && dateTime.Equals(last[1]))
      {
        // Example: raw 10:00:00.000 arrives eleven times; the first keeps it, the next nine get
        // .100 to .900, and the eleventh finds a 900 ms gap, reports TooManySameTimes and returns
        // false.
        if ((last[0] - last[1]).Milliseconds >= 900)
        {
          ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.TooManySameTimes));
          return false;
        }
        last[0] = last[0].AddMilliseconds(100);
        dateTime = last[0];
        return true;
      }
      // A new channel or a different raw time starts a fresh pair, so the shifting restarts from
      // zero.
      lastSampleTimes[channelNumber] = new DateTime[] { dateTime, dateTime };
      return true;
    }

    /// <summary>
    /// Fills pageIndexes with the start offset of each page whose 16-bit word at the part-mark
    /// offset is a simple or extended head mark, reports every other page, then orders the list by
    /// page number.
    /// </summary>
    protected void CreatePageIndexes()
    {
      pageIndexes.Clear();

      int pageSize = rawDataHelper.RecordPage.Area.Size;
      int pageCount = 0;
      // Only whole pages are scanned. Example: 10000 bytes with 4096-byte pages leaves 1808, so
      // pages at 0 and 4096 are scanned and Page_IncompleteSize is reported at offset 8192; an
      // empty array scans nothing.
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

      // pageCount holds a byte offset that steps by pageSize.
      for (pageCount = 0; pageCount < length; pageCount += pageSize)
      {
        int index = pageCount;

        //kontrola zda je nějaká data v zařízení dostupná
        UInt32 mfull = RawDataHelperNewSeries.GetUInt32(rawData, index, pageMarkFullArea);
        // A page counts as data only when its single byte at the part-mark offset differs from
        // RecordPage.MarkPart.Value and its first four bytes differ from MarkFull.Value; a match
        // on either is reported as Page_MArkEND.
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
      // Pages are decoded in ascending 16-bit page number rather than storage order; the number
      // shares offset 0 with the low half of the full mark.
      pageIndexes.Sort((x, y) =>
      {
        int xNumber = RawDataHelperNewSeries.GetUInt16(rawData, x, pageNumberArea);
        int yNumber = RawDataHelperNewSeries.GetUInt16(rawData, y, pageNumberArea);
        return xNumber.CompareTo(yNumber);
      });
    }

    /// <summary>
    /// Id of the last device in the list, not the largest Id; 0 when the list is empty.
    /// </summary>
    protected int GetLastDeviceId()
    {
      int count = RecordData.Devices.Count;
      if (count <= 0)
      {
        return 0;
      }
      return RecordData.Devices[count - 1].Id;
    }

    /// <summary>
    /// Same rule for channels: Id of the last list element, or 0 when empty.
    /// </summary>
    protected int GetLastChannelId()
    {
      int count = RecordData.Channels.Count;
      if (count <= 0)
      {
        return 0;
      }
      return RecordData.Channels[count - 1].Id;
    }

    /// <summary>
    /// Reads a simple head at rawDataIndex. Interval and record mode come from head bytes through
    /// the subclass converters, and channels are rebuilt from rawConfig only on the first page, so
    /// later simple heads reuse the existing channels.
    /// </summary>
    private void DecodeSimpleHead(bool pageFirst, out DateTime dateTime, out int intervalSeconds, out bool analogAverage, out bool fixedRecord)
    {
      byte configNumber = RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadSimple.ConfigNumberArea);
      UInt16 alarms1 = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadSimple.Alarm1StatesArea);
      UInt16 alarms2 = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadSimple.Alarm2StatesArea);
      UInt16 aState = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadSimple.AStateArea);

      byte interval = RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadSimple.IntervalArea);
      UInt16 channelsOrder = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadSimple.ChannelsOrderArea);
      byte recordMode = RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadSimple.RecordModeArea);
      // Bit 0 of the page description clear sets recordingEnabled, which, like the first page or a
      // preceding stop record, emits a RecOn alarm sample and a fresh set of binary samples below.
      bool recordingEnabled = (RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadSimple.PageDescriptionArea) & 0x01) == 0x00;
      dateTime = RawDataHelperNewSeries.GetDateTime(rawData, rawDataIndex, rawDataHelper.HeadSimple.DateAndTimeArea);
      intervalSeconds = RecordIntervalToSeconds(interval);
      analogAverage = GetAnalogAverageFlagFromRecordMode(recordMode);
      fixedRecord = GetFixedRecordFlagFromRecordMode(recordMode);

      // The head's channel order decides which values this page's sample blocks carry. Example:
      // 0x0B has bits 0, 1 and 3 set, so each block holds three values, for physical channels 1, 2
      // and 4.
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
        // Old and new words are equal, so the hooks see the head's states without a transition;
        // the binary call passes interrupt true.
        DecodeAlarmSample(false, dateTime, AlarmActions.RecOn, alarms1, alarms1, alarms2, alarms2, aState, aState);
        DecodeBinarySamples(false, true, dateTime, alarms1, alarms1, alarms2, alarms2, aState, aState);
      }

      //zapamentovani predesle konfigurace pro porovnaní referencí
      this.lastConfigNumber = configNumber;
      this.lastAlarms1 = alarms1;
      this.lastAlarms2 = alarms2;
      this.lastAState = aState;

      // Moves past the fixed-size head so the record loop in DecodePage starts at the first
      // record.
      rawDataIndex += this.rawDataHelper.HeadSimple.Area.Size;
    }

    /// <summary>
    /// Reads an extended head, which carries a full config copy. Config and all channels are
    /// rebuilt on the first page and whenever the config number differs from the previous head's,
    /// and interval and mode come from the config, not from head bytes.
    /// </summary>
    private void DecodeExtendedHead(bool pageFirst, out DateTime dateTime, out int intervalSeconds, out bool analogAverage, out bool fixedRecord)
    {
      byte configNumber = RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadExtend.ConfigNumberArea);
      // lastConfigNumber starts at 0 in Decode, but pageFirst forces a rebuild on the first page
      // regardless.
      bool noInfo = pageFirst || lastConfigNumber != configNumber;
      if (noInfo)
      {
        //konfigurace ze zahlavi stranky
        rawConfig[255] = configNumber;
        // The head's config number goes to rawConfig[255], its global part to offset 256 and its
        // channel part to 512; rawConfig must hold at least 512 + 0x400 bytes or Array.Copy
        // throws. Only the clone made by Decode is written.
        Array.Copy(rawData, rawDataIndex + rawDataHelper.HeadExtend.GlobalConfigArea.Offset, rawConfig, 256, rawDataHelper.HeadExtend.GlobalConfigArea.Size);
        Array.Copy(rawData, rawDataIndex + rawDataHelper.HeadExtend.ChannelConfigArea.Offset, rawConfig, 512, rawDataHelper.HeadExtend.ChannelConfigArea.Size);
        CreateNewConfig();
      }

      dateTime = RawDataHelperNewSeries.GetDateTime(rawData, rawDataIndex, rawDataHelper.HeadExtend.DateAndTimeArea);
      UInt16 alarms1 = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadExtend.Alarm1StatesArea);
      UInt16 alarms2 = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadExtend.Alarm2StatesArea);
      UInt16 aState = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadExtend.AStateArea);
      // Same bit test as the simple head's recordingEnabled; bit 0 clear sets terminated and
      // triggers RecOn below.
      bool terminated = (RawDataHelperNewSeries.GetByte(rawData, rawDataIndex, rawDataHelper.HeadExtend.PageDescriptionArea) & 0x01) == 0x00;
      // Read after the config rebuild above, so they follow the config in use for this head.
      intervalSeconds = ConfigRecordIntervalSeconds;
      analogAverage = ConfigAnalogAverage;
      fixedRecord = ConfigFixedRecord;

      if (noInfo)
      {
        AddNewDevice(configNumber);
        AddNewAlarmChannel();
        AddNewBinaryChannels();
        AddNewAnalogChannels(analogAverage);
        // The page mask comes from the channels just added, so no channel-order mismatch is
        // checked for extended heads.
        lastPageAnalogChannelsFlags = lastAddedAnalogChannelsFlags;
        lastPageAnalogChannelsCount = lastAddedAnalogChannelsCount;
        UpdateEnableAlarmsFlags();
      }

      if (noInfo || terminated || lastRecordTerminated)
      {
        lastRecordTerminated = false;
        DecodeAlarmSample(false, dateTime, AlarmActions.RecOn, alarms1, alarms1, alarms2, alarms2, aState, aState);
        DecodeBinarySamples(false, true, dateTime, alarms1, alarms1, alarms2, alarms2, aState, aState);
      }

      this.lastConfigNumber = configNumber;
      this.lastAlarms1 = alarms1;
      this.lastAlarms2 = alarms2;
      this.lastAState = aState;

      rawDataIndex += this.rawDataHelper.HeadExtend.Area.Size;
    }

    //dekoduje binarni zaznam (zmena stavu nebo ukonceni zaznamu)
    private void DecodeBinaryRecord(ref DateTime dateTime, AlarmActions action)
    {
      // A record that does not fit before the page tail is reported and ends the page. Example:
      // tail 4096, 12-byte record, index 4088 is over 4084 and fails, while 4084 fits exactly.
      if (rawDataIndex > rawDataTail - rawDataHelper.RecordBinary.Area.Size)
      {
        ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.CutBinaryRecord));
        rawDataIndex = rawDataTail;
        return;
      }

      // Stop records end the current recording: DecodePage then rejects further data on this page,
      // and the next head emits RecOn.
      if (action == AlarmActions.RecOffFromDevice || action == AlarmActions.RecOffFromComputer || action == AlarmActions.RecOffFromFirmware)
      {
        lastRecordTerminated = true;
        //prvni vzorky analogovych kanalu po ukonceni zaznamu nesou preruseni
        for (int ix = lastAddedAnalogChannelsIndex; ix < lastAddedAnalogChannelsIndex + lastAddedAnalogChannelsCount; ix++)
        {
          // Precedence makes this 1 << (PhysicalNumber - 1); physical number 3 sets 0x0004, so
          // that channel's next sample is flagged interrupted.
          lastAnalogForcedInterruptFlags |= (ushort)(1 << RecordData.Channels[ix].PhysicalNumber - 1);
        }
      }

      dateTime = RawDataHelperNewSeries.GetDateTime(rawData, rawDataIndex, rawDataHelper.RecordBinary.DateAndTimeArea);
      UInt16 alarms1 = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.RecordBinary.Alarm1StatesArea);
      UInt16 alarms2 = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.RecordBinary.Alarm2StatesArea);
      UInt16 aState = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.RecordBinary.AStateArea);

      // onChangeOnly is true only for plain change records; transitions run from the stored last*
      // words to this record's words.
      DecodeAlarmSample(action == AlarmActions.None, dateTime, action, lastAlarms1, alarms1, lastAlarms2, alarms2, lastAState, aState);
      DecodeBinarySamples(true, false, dateTime, lastAlarms1, alarms1, lastAlarms2, alarms2, lastAState, aState);
      // Analog samples already stamped with this same time were built with the old alarm words and
      // are re-evaluated with the new ones.
      FixLastAnalogSamplesAlarms(dateTime, alarms1, alarms2);

      // Stored after the hooks so the next record's transition starts from these words.
      lastAlarms1 = alarms1;
      lastAlarms2 = alarms2;
      lastAState = aState;
      rawDataIndex += rawDataHelper.RecordBinary.Area.Size;
    }

    //dekoduje casovou znacku analogoveho zaznamu
    private void DecodeAnalogRecord(ref DateTime dateTime)
    {
      // A timestamp record that runs past the tail is reported and ends the page; otherwise it
      // only sets the time for the following sample block.
      if (rawDataIndex > rawDataTail - rawDataHelper.RecordAnalog.Area.Size)
      {
        ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.CutAnalogRecord));
        rawDataIndex = rawDataTail;
        return;
      }
      dateTime = RawDataHelperNewSeries.GetDateTime(rawData, rawDataIndex, rawDataHelper.RecordAnalog.DateAndTimeArea);
      rawDataIndex += rawDataHelper.RecordAnalog.Area.Size;
    }

    //dekoduje ztiseni alarmu
    private void DecodeMuteRecord(ref DateTime dateTime, AlarmActions action)
    {
      if (rawDataIndex > rawDataTail - rawDataHelper.RecordMute.Area.Size)
      {
        ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.CutMuteRecord));
        rawDataIndex = rawDataTail;
        return;
      }
      dateTime = RawDataHelperNewSeries.GetDateTime(rawData, rawDataIndex, rawDataHelper.RecordMute.DateAndTimeArea);
      // Mute records carry their own old state word, so the transition uses it instead of
      // lastAState, while the alarm words pass through unchanged.
      UInt16 oldAState = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.RecordMute.AStateOldArea);
      UInt16 aState = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.RecordMute.AStateArea);

      DecodeAlarmSample(false, dateTime, action, lastAlarms1, lastAlarms1, lastAlarms2, lastAlarms2, oldAState, aState);

      // Alarm words stay as they were; only the state word moves on.
      lastAState = aState;
      rawDataIndex += rawDataHelper.RecordMute.Area.Size;
    }

    //dekoduje blok analogovych hodnot (jedna hodnota na kazdy bit poradi kanalu)
    private void DecodeAnalogSamples(bool analogAverage, ref DateTime dateTime, int intervalSeconds)
    {
      // Each value takes 4 bytes and an average sample adds min and max for 12. Example: three
      // channels need 12 or 36 bytes before the tail, or the block is reported as cut and the page
      // ends.
      int valueSize = analogAverage ? 12 : 4;
      if (rawDataIndex > rawDataTail - valueSize * lastPageAnalogChannelsCount)
      {
        ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.CutAnalogValues));
        rawDataIndex = rawDataTail;
        return;
      }

      // The previous block's range is kept for the interval test, and the new block's range starts
      // empty at the end of the sample list.
      int lastAddedSamplesCount = lastAddedAnalogSamplesCount;
      int lastAddedSamplesIndex = lastAddedAnalogSamplesIndex;
      lastAddedAnalogSamplesCount = 0;
      lastAddedAnalogSamplesIndex = RecordData.Samples.Count;

      for (int channelNumber = 1; channelNumber <= 16; channelNumber++)
      {
        ushort bit = (ushort)(1 << channelNumber - 1);
        if ((lastPageAnalogChannelsFlags & bit) == 0)
        {
          continue;
        }
        // The channel is searched only among the current analog channels; a set bit without such a
        // channel still consumes its bytes so the next value stays aligned.
        int ch = RecordData.Channels.FindIndex(lastAddedAnalogChannelsIndex, lastAddedAnalogChannelsCount, _ch => _ch.PhysicalNumber == channelNumber);
        if (ch < 0)
        {
          rawDataIndex += valueSize;
          continue;
        }

        int chId = RecordData.Channels[ch].Id;
        bool interrupt;
        // Enable bit clear gives false; forced bit gives true; otherwise the sample is interrupted
        // unless the same channel had a sample in the previous block exactly intervalSeconds
        // earlier. Example: interval 60, previous 10:00:00, now 10:01:00 gives false, 10:02:00
        // gives true.
        if ((lastAnalogEnableInterruptFlags & bit) == 0)
          interrupt = false;
        else if ((lastAnalogForcedInterruptFlags & bit) != 0)
          interrupt = true;
        else
        {
          int sp = RecordData.Samples.FindIndex(lastAddedSamplesIndex, lastAddedSamplesCount, s => s.ChannelId == chId);
          interrupt = sp < 0 || (dateTime - RecordData.Samples[sp].DateTime).TotalSeconds != intervalSeconds;
        }

        // Alarm states come from the last stored alarm words, masked by the enable-alarms mask.
        bool p = (lastEnableAlarmsFlags & bit) != 0;
        // The cast throws InvalidCastException if the creator returns anything not derived from
        // AnalogSample.
        AnalogSample sample = (AnalogSample)(analogAverage ? dataCreator.CreateAnalogAverageSample(chId) : dataCreator.CreateAnalogSample(chId));
        sample.Interrupt = interrupt;
        sample.DateTime = dateTime;
        sample.Alarm1State = p && (lastAlarms1 & bit) != 0;
        sample.Alarm2State = p && (lastAlarms2 & bit) != 0;
        sample.Value = new FloatAndState(rawData, rawDataIndex);
        rawDataIndex += 4;
        // Min and max follow the value only for average samples; afterwards rawDataIndex sits at
        // the next channel's value.
        if (sample is AnalogAverageSample)
        {
          ((AnalogAverageSample)sample).ValueMin = new FloatAndState(rawData, rawDataIndex);
          ((AnalogAverageSample)sample).ValueMax = new FloatAndState(rawData, rawDataIndex + 4);
          rawDataIndex += 8;
        }
        RecordData.Samples.Add(sample);
        lastAddedAnalogSamplesCount += 1;

        // After a sample the channel takes part in interval tests and its forced interrupt is used
        // up.
        lastAnalogEnableInterruptFlags |= bit;
        lastAnalogForcedInterruptFlags &= (ushort)(~bit);
      }
      // Blocks with no timestamp record between them are spaced by the interval: a block at
      // 10:00:00 with interval 60 leaves the next one at 10:01:00.
      dateTime = dateTime.AddSeconds(intervalSeconds);
    }

    //opravi alarmy poslednich analogovych vzorku se stejnym casem
    private void FixLastAnalogSamplesAlarms(DateTime dateTime, ushort alarms1, ushort alarms2)
    {
      // Only samples of the most recent block whose time equals the binary record's time change;
      // the channel is found by Id among all channels and the sample is left alone when none
      // matches.
      for (int ix = lastAddedAnalogSamplesIndex; ix < lastAddedAnalogSamplesIndex + lastAddedAnalogSamplesCount; ix++)
      {
        Sample s = RecordData.Samples[ix];
        if (!s.DateTime.Equals(dateTime))
          continue;
        Channel ch = RecordData.Channels.FirstOrDefault(_ch => _ch.Id == s.ChannelId);
        if (ch != null)
        {
          ushort bit = (ushort)(1 << ch.PhysicalNumber - 1);
          bool p = (lastEnableAlarmsFlags & bit) != 0;
          s.Alarm1State = p && (alarms1 & bit) != 0;
          s.Alarm2State = p && (alarms2 & bit) != 0;
        }
      }
    }

    /// <summary>
    /// Decodes one page, the head and then records up to the tail. The head kind follows the 16-bit
    /// word at the part-mark offset: anything but the simple mark is treated as extended, and
    /// CreatePageIndexes has already limited pages to those two marks.
    /// </summary>
    private void DecodePage(int pageNumber, bool pageFirst)
    {
      rawDataIndex = pageIndexes[pageNumber];
      rawDataTail = rawDataIndex + rawDataHelper.RecordPage.Area.Size;

      DateTime dateTime; int intervalSeconds; bool analogAverage; bool fixedRecord;
      UInt16 part = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, rawDataHelper.HeadSimple.MarkPart.Area);
      if (part == rawDataHelper.HeadSimple.MarkPart.Value)
        DecodeSimpleHead(pageFirst, out dateTime, out intervalSeconds, out analogAverage, out fixedRecord);
      else
        DecodeExtendedHead(pageFirst, out dateTime, out intervalSeconds, out analogAverage, out fixedRecord);

      // Analog value blocks carry no mark, so they are decoded only while this flag is set, right
      // after a head or an analog timestamp record.
      bool tryDecodeAnalogSamples = lastPageAnalogChannelsCount > 0;
      RawDataHelperNewSeries h = rawDataHelper;
      do
      {
        // The full mark ends the page, and record marks are tested before the flag, so a word
        // equal to a mark is always read as that record.
        UInt16 part2 = RawDataHelperNewSeries.GetUInt16(rawData, rawDataIndex, h.RecordBinary.MarkPartOnChange.Area);
        UInt32 full = RawDataHelperNewSeries.GetUInt32(rawData, rawDataIndex, h.RecordPage.MarkFull.Area);
        if (full == h.RecordPage.MarkFull.Value)
          rawDataIndex = rawDataTail;
        else if (lastRecordTerminated)
        {
          // After a stop record only the full mark may follow on the same page.
          ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.EndOfPageExpected));
          rawDataIndex = rawDataTail;
        }
        else if (part2 == h.RecordBinary.MarkPartOnChange.Value)
        {
          tryDecodeAnalogSamples = false;
          DecodeBinaryRecord(ref dateTime, AlarmActions.None);
        }
        else if (part2 == h.RecordBinary.MarkPartOnStopFromDevice.Value)
        {
          tryDecodeAnalogSamples = false;
          DecodeBinaryRecord(ref dateTime, AlarmActions.RecOffFromDevice);
        }
        else if (part2 == h.RecordBinary.MarkPartOnStopFromComputer.Value)
        {
          tryDecodeAnalogSamples = false;
          DecodeBinaryRecord(ref dateTime, AlarmActions.RecOffFromComputer);
        }
        else if (part2 == h.RecordBinary.MarkPartOnStopFromFirmware.Value)
        {
          tryDecodeAnalogSamples = false;
          DecodeBinaryRecord(ref dateTime, AlarmActions.RecOffFromFirmware);
        }
        else if (part2 == h.RecordAnalog.MarkPart.Value)
        {
          tryDecodeAnalogSamples = lastPageAnalogChannelsCount > 0;
          DecodeAnalogRecord(ref dateTime);
        }
        else if (part2 == h.RecordMute.MarkPartOnMuteFromDevice.Value)
        {
          tryDecodeAnalogSamples = false;
          DecodeMuteRecord(ref dateTime, AlarmActions.MuteFromDevice);
        }
        else if (part2 == h.RecordMute.MarkPartOnMuteFromComputer.Value)
        {
          tryDecodeAnalogSamples = false;
          DecodeMuteRecord(ref dateTime, AlarmActions.MuteFromComputer);
        }
        else if (tryDecodeAnalogSamples)
          DecodeAnalogSamples(analogAverage, ref dateTime, intervalSeconds);
        else
        {
          // Unknown data is reported and skipped four bytes at a time; every branch moves
          // rawDataIndex forward or to the tail, so the loop ends.
          ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.InvalidMark));
          rawDataIndex += h.RecordPage.MarkFull.Area.Size;
        }
      } while (rawDataIndex < rawDataTail);
    }

    /// <summary>
    /// Returns false on null input, and otherwise true only when no error was reported, so a
    /// trailing partial page makes it false even though every whole page was decoded.
    /// </summary>
    public override bool Decode()
    {
      ErrorReports.Clear();
      if (rawData == null)
      {
        ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawDataNull));
        return false;
      }
      if (rawConfig == null)
      {
        ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawConfigNull));
        return false;
      }
      //konfigurace se prepisuje ze zahlavi stranek, kopie zustava volajicimu nedotcena
      rawConfig = (byte[])rawConfig.Clone();

      CreatePageIndexes();
      RecordData.Clear();

      lastAlarms1 = 0;
      lastAlarms2 = 0;
      lastAState = 0;
      lastConfigNumber = 0;
      lastRecordTerminated = false;
      lastAddedBinaryChannelsCount = 0;
      lastAddedBinaryChannelsIndex = 0;
      lastAddedBinaryChannelsFlags = 0;
      lastAddedAnalogChannelsCount = 0;
      lastAddedAnalogChannelsIndex = 0;
      lastAddedAnalogChannelsFlags = 0;
      // All enable bits start set, so the first sample of each channel, having no earlier sample,
      // is flagged as interrupted.
      lastAnalogEnableInterruptFlags = 0xFFFF;
      lastAnalogForcedInterruptFlags = 0;
      lastAddedAnalogSamplesCount = 0;
      lastAddedAnalogSamplesIndex = 0;
      lastSampleTimes.Clear();

      // Pages run in sorted page-number order, and only the first builds config and channels
      // unconditionally.
      for (int i = 0; i < pageIndexes.Count; i++)
        DecodePage(i, i == 0);

      // Min and max widen over all samples, starting from the values RecordData holds after Clear.
      foreach (Sample s in RecordData.Samples)
      {
        if (s.DateTime < RecordData.MinDateTime) RecordData.MinDateTime = s.DateTime;
        if (s.DateTime > RecordData.MaxDateTime) RecordData.MaxDateTime = s.DateTime;
      }

      return ErrorReports.Count == 0;
    }

    /// <summary>
    /// rawData, rawConfig and rawRecInfo go to the base constructor; the device-info array and flag
    /// are only stored here.
    /// </summary>
    public CodecNewSeries(byte[] rawData, byte[] rawConfig, byte[] rawDevInfo, byte[] rawRecInfo, bool decodeDevInfoRequested)
      : base(rawData, rawConfig, rawRecInfo)
    {
      this.rawDevInfo = rawDevInfo;
      this.decodeDevInfoRequested = decodeDevInfoRequested;
    }
  }
}
