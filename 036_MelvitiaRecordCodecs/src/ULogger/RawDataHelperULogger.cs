/*
 * Fills in the ULogger layout that RawDataHelperNewSeries leaves open: offsets and sizes of the
 * alarm, state, config-number, interval, channel-order, record-mode, time-zone and
 * page-description fields, plus the mark values that tell head and record kinds apart.
 */
namespace Melvitia.RecordCodecs.ULogger
{
  /// <summary>
  /// Pomocná třída pro práci s datovými oblastmi
  /// </summary>
  public class RawDataHelperULogger : RawDataHelperNewSeries
  {
    /// <summary>
    /// Konstruktor - generuje jednotlivé struktury
    /// </summary>
    public RawDataHelperULogger()
      : base()
    {
      #region HeadExtend specific

      HeadExtend.Alarm1StatesArea.Offset = 0x08;
      // Size 1 makes GetUInt16 read a single byte, so each alarm word holds at most eight channel
      // bits.
      HeadExtend.Alarm1StatesArea.Size = 0x01;

      HeadExtend.Alarm2StatesArea.Offset = 0x09;
      HeadExtend.Alarm2StatesArea.Size = 0x01;

      HeadExtend.AStateArea.Offset = 0x0A;

      HeadExtend.ConfigNumberArea.Offset = 0x0C;

      HeadExtend.PageDescriptionArea.Offset = 0x0D;

      HeadExtend.MarkPart.Value = 0xFFE2;

      #endregion

      #region HeadSimple specific

      HeadSimple.Alarm1StatesArea.Offset = 0x08;
      HeadSimple.Alarm1StatesArea.Size = 0x01;

      HeadSimple.Alarm2StatesArea.Offset = 0x09;
      HeadSimple.Alarm2StatesArea.Size = 0x01;

      HeadSimple.AStateArea.Offset = 0x0A;

      HeadSimple.ConfigNumberArea.Offset = 0x0C;

      HeadSimple.IntervalArea.Offset = 0x0D;

      // Also one byte, so a simple head's channel order covers physical channels 1 to 8 only, even
      // though DecodeAnalogSamples tests sixteen bits.
      HeadSimple.ChannelsOrderArea.Offset = 0x0E;
      HeadSimple.ChannelsOrderArea.Size = 0x01;

      HeadSimple.RecordModeArea.Offset = 0x0F;

      HeadSimple.TimeZoneArea.Offset = 0x10;

      HeadSimple.PageDescriptionArea.Offset = 0x11;

      // Each mark value is compared with the little-endian 16-bit word at offset 0x02 of a record,
      // so every kind needs a value distinct from the others.
      HeadSimple.MarkPart.Value = 0xFFE3;

      #endregion

      #region RecordBinary specific

      RecordBinary.Alarm1StatesArea.Offset = 0x0008;
      RecordBinary.Alarm1StatesArea.Size = 0x0001;

      RecordBinary.Alarm2StatesArea.Offset = 0x0009;
      RecordBinary.Alarm2StatesArea.Size = 0x0001;

      RecordBinary.MarkPartOnChange.Value = 0xFFD4;

      RecordBinary.MarkPartOnStopFromDevice.Value = 0xFFD5;

      RecordBinary.MarkPartOnStopFromComputer.Value = 0xFFD6;

      RecordBinary.MarkPartOnStopFromFirmware.Value = 0xFFD7;

      #endregion

      #region RecordAnalog specific

      RecordAnalog.MarkPart.Value = 0xFFC1;

      #endregion

      #region RecordMute specific

      RecordMute.MarkPartOnMuteFromDevice.Value = 0xFFB4;

      RecordMute.MarkPartOnMuteFromComputer.Value = 0xFFB5;

      #endregion
    }
  }
}
