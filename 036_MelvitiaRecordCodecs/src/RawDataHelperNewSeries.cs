using System;
using System.Linq;
using EvdaVan.ConvertUtils;

namespace Melvitia.RecordCodecs
{
  public abstract class RawDataHelperNewSeries
  {
    #region Raw data helper attributes

    /// <summary>
    /// Identifier of strupcture RawDataRecordPageInfo
    /// </summary>
    public RawDataRecordPageInfo RecordPage;
    /// <summary>
    /// Identifier of strupcture RawDataHeadExtendInfo
    /// </summary>
    public RawDataHeadExtendInfo HeadExtend;
    /// <summary>
    /// Identifier of strupcture RawDataHeadSimpleInfo
    /// </summary>
    public RawDataHeadSimpleInfo HeadSimple;
    /// <summary>
    /// Identifier of strupcture RawDataRecordBinaryInfo
    /// </summary>
    public RawDataRecordBinaryInfo RecordBinary;
    /// <summary>
    /// Identifier of strupcture RawDataRecordAnalogInfo
    /// </summary>
    public RawDataRecordAnalogInfo RecordAnalog;
    /// <summary>
    /// Identifier of strupcture RawDataRecordMuteInfo
    /// </summary>
    public RawDataRecordMuteInfo RecordMute;

    #endregion

    #region RawDataHelper

    private static void CheckAreaSize(RawDataArea area, int minSize)
    {
      if (area.Size < minSize)
      {
        throw new ArgumentException(String.Format("Area size must be equal or greater than {0}", minSize));
      }
    }

    /// <summary>
    /// Constructor - generates all structurse
    /// </summary>
    public RawDataHelperNewSeries()
    {
      #region RecordPage

      RecordPage.Area.Offset = 0x0000;
      RecordPage.Area.Size = 0x1000;

      RecordPage.PageNumberArea.Offset = 0x00;
      RecordPage.PageNumberArea.Size = 0x02;

      RecordPage.MarkFull.Area.Offset = 0x00;
      RecordPage.MarkFull.Area.Size = 0x04;
      RecordPage.MarkFull.Value = 0xFFFFFFFF;

      RecordPage.MarkPart.Area.Offset = 0x02;
      RecordPage.MarkPart.Area.Size = 0x02;
      RecordPage.MarkPart.Value = 0x00FF;

      #endregion

      #region HeadExtend

      HeadExtend.Area.Offset = 0x0000;
      HeadExtend.Area.Size = 0x0510;

      HeadExtend.PageNumberArea.Offset = 0x00;
      HeadExtend.PageNumberArea.Size = 0x02;

      HeadExtend.DateAndTimeArea.Offset = 0x04;
      HeadExtend.DateAndTimeArea.Size = 0x04;

      HeadExtend.AStateArea.Size = 0x02;

      HeadExtend.ConfigNumberArea.Size = 0x01;

      HeadExtend.PageDescriptionArea.Size = 0x01;

      HeadExtend.GlobalConfigArea.Offset = 0x10;
      HeadExtend.GlobalConfigArea.Size = 0x100;

      HeadExtend.ChannelConfigArea.Offset = 0x0110;
      HeadExtend.ChannelConfigArea.Size = 0x0400;

      HeadExtend.MarkPart.Area.Offset = 0x02;
      HeadExtend.MarkPart.Area.Size = 0x02;

      #endregion

      #region HeadSimple

      HeadSimple.Area.Offset = 0x0000;
      HeadSimple.Area.Size = 0x0018;

      HeadSimple.PageNumberArea.Offset = 0x00;
      HeadSimple.PageNumberArea.Size = 0x02;

      HeadSimple.DateAndTimeArea.Offset = 0x04;
      HeadSimple.DateAndTimeArea.Size = 0x04;

      HeadSimple.AStateArea.Size = 0x02;

      HeadSimple.ConfigNumberArea.Size = 0x01;

      HeadSimple.IntervalArea.Size = 0x01;

      HeadSimple.RecordModeArea.Size = 0x01;

      HeadSimple.TimeZoneArea.Size = 0x01;

      HeadSimple.PageDescriptionArea.Size = 0x01;

      HeadSimple.MarkPart.Area.Offset = 0x02;
      HeadSimple.MarkPart.Area.Size = 0x02;

      #endregion

      #region RecordBinary

      RecordBinary.Area.Offset = 0x0000;
      RecordBinary.Area.Size = 0x000C;

      RecordBinary.AStateArea.Offset = 0x0000;
      RecordBinary.AStateArea.Size = 0x0002;

      RecordBinary.DateAndTimeArea.Offset = 0x0004;
      RecordBinary.DateAndTimeArea.Size = 0x0004;

      RecordBinary.MarkPartOnChange.Area.Offset = 0x02;
      RecordBinary.MarkPartOnChange.Area.Size = 0x02;

      RecordBinary.MarkPartOnStopFromDevice.Area.Offset = 0x02;
      RecordBinary.MarkPartOnStopFromDevice.Area.Size = 0x02;

      RecordBinary.MarkPartOnStopFromComputer.Area.Offset = 0x02;
      RecordBinary.MarkPartOnStopFromComputer.Area.Size = 0x02;

      RecordBinary.MarkPartOnStopFromFirmware.Area.Offset = 0x02;
      RecordBinary.MarkPartOnStopFromFirmware.Area.Size = 0x02;

      #endregion

      #region RecordAnalog

      RecordAnalog.Area.Offset = 0x0000;
      RecordAnalog.Area.Size = 0x0008;

      RecordAnalog.AStateArea.Offset = 0x0000;
      RecordAnalog.AStateArea.Size = 0x0002;

      RecordAnalog.DateAndTimeArea.Offset = 0x0004;
      RecordAnalog.DateAndTimeArea.Size = 0x0004;

      RecordAnalog.MarkPart.Area.Offset = 0x02;
      RecordAnalog.MarkPart.Area.Size = 0x02;

      #endregion

      #region RecordMute

      RecordMute.Area.Offset = 0x0000;
      RecordMute.Area.Size = 0x000C;

      RecordMute.AStateArea.Offset = 0x0000;
      RecordMute.AStateArea.Size = 0x0002;

      RecordMute.DateAndTimeArea.Offset = 0x0004;
      RecordMute.DateAndTimeArea.Size = 0x0004;

      RecordMute.UserArea.Offset = 0x0008;
      RecordMute.UserArea.Size = 0x0001;

      RecordMute.AStateOldArea.Offset = 0x000A;
      RecordMute.AStateOldArea.Size = 0x0002;

      RecordMute.MarkPartOnMuteFromDevice.Area.Offset = 0x02;
      RecordMute.MarkPartOnMuteFromDevice.Area.Size = 0x02;

      RecordMute.MarkPartOnMuteFromComputer.Area.Offset = 0x02;
      RecordMute.MarkPartOnMuteFromComputer.Area.Size = 0x02;

      #endregion
    }

    /// <summary>
    /// Fetches the value from specified area from raw data
    /// </summary>
    /// <param name="rawData">Array with raw data</param>
    /// <param name="rawDataIndex">Index of page into raw data</param>
    /// <param name="area">Area info structure</param>
    /// <returns>Returns required value</returns>
    public static byte GetByte(byte[] rawData, int rawDataIndex, RawDataArea area)
    {
      CheckAreaSize(area, 1);
      return rawData[rawDataIndex + area.Offset];
    }

    /// <summary>
    /// Fetches the value from specified area from raw data
    /// </summary>
    /// <param name="rawData">Array with raw data</param>
    /// <param name="rawDataIndex">Index of page into raw data</param>
    /// <param name="area">Area info structure</param>
    /// <returns>Returns required value</returns>
    public static UInt16 GetUInt16(byte[] rawData, int rawDataIndex, RawDataArea area)
    {
      CheckAreaSize(area, 1);
      int index = rawDataIndex + area.Offset;
      if (area.Size == 1)
      {
        return rawData[index];
      }
      else
      {
        return (UInt16)(rawData[index] + (rawData[index + 1] << 8));
      }
    }

    /// <summary>
    /// Fetches the value from specified area from raw data
    /// </summary>
    /// <param name="rawData">Array with raw data</param>
    /// <param name="rawDataIndex">Index of page into raw data</param>
    /// <param name="area">Area info structure</param>
    /// <returns>Returns required value</returns>
    public static UInt32 GetUInt32(byte[] rawData, int rawDataIndex, RawDataArea area)
    {
      CheckAreaSize(area, 4);
      int index = rawDataIndex + area.Offset;
      return rawData[index] + ((UInt32)rawData[index + 1] << 8) + ((UInt32)rawData[index + 2] << 16) + ((UInt32)rawData[index + 3] << 24);
    }

    /// <summary>
    /// Fetches the value from specified area from raw data
    /// </summary>
    /// <param name="rawData">Array with raw data</param>
    /// <param name="rawDataIndex">Index of page into raw data</param>
    /// <param name="area">Area info structure</param>
    /// <returns>Returns required value</returns>
    public static DateTime GetDateTime(byte[] rawData, int rawDataIndex, RawDataArea area)
    {
      CheckAreaSize(area, 4);
      return DateTimeUtils.BytesToDateTime(rawData, rawDataIndex + area.Offset);
    }

    #endregion
  }
}
