using System;
using System.Runtime.Serialization;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.AutodownloaderConf
{
  [DataContract]
  public class DeviceConf
  {
    public DeviceConf(DeviceIdent devIdent) : this(devIdent, null)
    {
    }
    public DeviceConf(DeviceIdent devIdent, ScheduleConf scheduleconf)
    {
      // DevIdent is required; the private setter means it can never be replaced after
      // construction.
      if (devIdent == null) throw new ArgumentNullException("devIdent", "DeviceConf ctor par devIdent can not be null.");
      DevIdent = devIdent;
      // A null schedule is allowed here.
      ScheduleConf = scheduleconf;
      RecordDesc = null;
      DeleteRecordAfterAutodownload = false;
    }

    [DataMember]
    public DeviceIdent DevIdent { get; private set; }
    [DataMember]
    public ScheduleConf ScheduleConf { get; set; }
    [DataMember]
    public string RecordDesc { get; set; }
    /// <summary>
    /// A null RecordDesc marks the description as not given by the user; an empty string still
    /// counts as given.
    /// </summary>
    public bool IsRecDescByUser { get { return RecordDesc != null; } }
    [DataMember]
    public bool DeleteRecordAfterAutodownload { get; set; }
    [DataMember]
    public bool IsSecure { get; set; }
    [DataMember]
    public string UserName { get; set; }  // nazwa uzytkownika w ramach tego urzadzenia
    [DataMember]
    public byte[] Password { get; set; }

    public DeviceConf Clone()
    {
      return new DeviceConf(DevIdent.Clone() as DeviceIdent,
        ScheduleConf != null ? ScheduleConf.Clone() : null)
      {
        RecordDesc = RecordDesc,
        DeleteRecordAfterAutodownload = DeleteRecordAfterAutodownload,
        IsSecure = IsSecure,
        UserName = UserName,
        Password = Password != null ? (byte[])Password.Clone() : null
      }
      ;
    }
  }
}
