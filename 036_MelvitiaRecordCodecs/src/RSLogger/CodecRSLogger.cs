/*
 * Decodes an RS-series record by handing the raw data, configuration and firmware version to the
 * native library and copying its error reports. It then builds one device with one interrupt
 * channel and adds one interrupt sample for each analog and each binary interrupt the library
 * reports. Finally it widens the record's time range to cover all samples.
 */
using System;
using Melvitia.DelphiToDotNetUtils.RSLogger;
using Melvitia.Errors;
using Melvitia.Types;

namespace Melvitia.RecordCodecs.RSLogger
{
  /// <summary>
  /// Dekóduje záznam přístroje řady RS nativní knihovnou (RSLoggerLibrary) a převede její výsledek do RecordData
  /// </summary>
  public class CodecRSLogger : Codec
  {
    private readonly int fwVer;

    public CodecRSLogger(byte[] rawData, byte[] rawConfig, int fwVer)
      : base(rawData, rawConfig, null)
    {
      this.fwVer = fwVer;
      RecordData = new RecordDataRSLogger();
    }

    public override bool Decode()
    {
      // Clearing first lets Decode run again on the same codec without stacking devices, channels,
      // samples or errors from an earlier call.
      ErrorReports.Clear();
      RecordData.Clear();
      try
      {
        using (RSLoggerLibrary library = new RSLoggerLibrary())
        {
          // Library errors are copied even when opening succeeds, so any of them makes Decode
          // return false at the end.
          bool opened = library.OpenRecord(rawData, rawConfig, fwVer, DateTime.Now);
          ErrorReports.AddRange(library.ErrorReports);
          if (!opened)
          {
            return false;
          }

          DeviceRSLogger device = new DeviceRSLogger() { Id = 1, Kind = library.Configuration.DeviceType, Type = DevType.RSLogger };
          RecordData.Devices.Add(device);
          InterruptChannelRSLogger interruptChannel = new InterruptChannelRSLogger() { Id = 1, DeviceId = device.Id, PhysicalNumber = 0, Description = Resources.StrLocal.FixRecordCodecsAlarmChannel };
          RecordData.Channels.Add(interruptChannel);

          foreach (LibAnalogInterrupt interrupt in library.AnalogInterrupts)
          {
            AddInterrupt(interruptChannel, interrupt.BeginTime, InterruptCauseEnum.configuration);
          }
          foreach (LibBinarInterrupt interrupt in library.BinarInterrupts)
          {
            AddInterrupt(interruptChannel, interrupt.BeginTime, InterruptCauseEnum.binary);
          }
        }
      }
      catch (Exception)
      {
        // nativni knihovna chybi nebo selhala
        ErrorReports.Add(new ErrorReport(0, ErrorCodes.RSLib_DecodeRecordError));
        return false;
      }

      foreach (Sample s in RecordData.Samples)
      {
        // After Clear, Min starts at MaxValue and Max at MinValue, so the first sample sets both;
        // with no samples they stay inverted.
        if (s.DateTime < RecordData.MinDateTime) { RecordData.MinDateTime = s.DateTime; }
        if (s.DateTime > RecordData.MaxDateTime) { RecordData.MaxDateTime = s.DateTime; }
      }
      return ErrorReports.Count == 0;
    }

    private void AddInterrupt(InterruptChannelRSLogger channel, double beginTime, InterruptCauseEnum cause)
    {
      // beginTime is an OLE Automation date; begin and end get the same value, so each interrupt
      // is stored as a single instant.
      DateTime begin = DateTime.FromOADate(beginTime);
      RecordData.Samples.Add(new InterruptSampleRSLogger() { ChannelId = channel.Id, Interrupt = true, BeginDateTime = begin, EndDateTime = begin, Cause = cause });
    }
  }
}
