/*
 * Describes one recording interruption of an RS-series logger as a sample spanning BeginDateTime
 * to EndDateTime, where the end is stored in the inherited DateTime, and carrying an
 * InterruptCauseEnum. InterruptHelper turns a cause into localized text through a static table and
 * falls back to an unknown-cause text.
 */
using System;
using System.Collections.Generic;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;

namespace Melvitia.RecordCodecs.RSLogger
{
  public class InterruptSampleRSLogger : SampleRSLogger
  {
    public DateTime BeginDateTime { get; set; }

    /// <summary>
    /// An alias of the inherited DateTime, so setting either one changes the other.
    /// </summary>
    public DateTime EndDateTime
    {
      get
      {
        return this.DateTime;
      }
      set
      {
        this.DateTime = value;
      }
    }

    /// <summary>
    /// Changed only through Cause; Reason is recomputed from it on every read, so the text always
    /// matches the current cause.
    /// </summary>
    private InterruptCauseEnum cause;
    /// <summary>
    /// příčina přerušení odebíráná z nastavení
    /// </summary>
    public string Reason
    {
      get
      {
        return InterruptHelper.GetCauseInfo(cause);
      }
    }

    public InterruptCauseEnum Cause
    {
      get
      {
        return cause;
      }
      set
      {
        if (cause == value)
        {
          return;
        }

        cause = value;
      }
    }

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Alarm; }
    }
  }

  public static class InterruptHelper
  {
    /// <summary>
    /// Vrati Popis přerušek
    /// </summary>
    /// <param name="aCauseID"></param>
    /// <returns>Vrací popisn důvodu přerušení</returns>
    public static string GetCauseInfo(InterruptCauseEnum aCauseID)
    {
      // A cause missing from the table, or a lookup that fails, gives the unknown-cause text.
      if (items.ContainsKey(aCauseID))
      {
        string result;
        if (items.TryGetValue(aCauseID, out result))
        {
          return result;
        }
        else
        {
          return Resources.StrLocal.FixInterruptCauseUnknown;
        }
      }
      else
      {
        return Resources.StrLocal.FixInterruptCauseUnknown;
      }
    }

    /// <summary>
    /// Filled once by the static initializer and maps ten causes to resource strings.
    /// </summary>
    static System.Collections.Generic.Dictionary<InterruptCauseEnum, string> items = new System.Collections.Generic.Dictionary<InterruptCauseEnum, string>()
    {
      { InterruptCauseEnum.binary,            Resources.StrLocal.FixInterruptCauseBinary },
      { InterruptCauseEnum.configuration,     Resources.StrLocal.FixInterruptCauseConfiguration },
      { InterruptCauseEnum.magnet,            Resources.StrLocal.FixInterruptCauseMagnet },
      { InterruptCauseEnum.externalSignal,    Resources.StrLocal.FixInterruptCauseExternalSignal },
      { InterruptCauseEnum.communication,     Resources.StrLocal.FixInterruptCauseCommunication },
      { InterruptCauseEnum.lowBattery,        Resources.StrLocal.FixInterruptCauseLowBattery },
      { InterruptCauseEnum.deviceTurnOff,     Resources.StrLocal.FixInterruptCauseDeviceTurnOff },
      { InterruptCauseEnum.counterOverflow,   Resources.StrLocal.FixInterruptCauseCounterOverflow },
      { InterruptCauseEnum.alarmEnd,          Resources.StrLocal.FixInterruptCauseAlarmEnd },
      { InterruptCauseEnum.fullMemory,        Resources.StrLocal.FixInterruptCauseFullMemory }
    };
  }
}
