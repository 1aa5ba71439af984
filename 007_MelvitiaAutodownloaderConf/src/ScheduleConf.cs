using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Melvitia.DateTimeUtils;
using Melvitia.AutodownloaderConf.Resources;

namespace Melvitia.AutodownloaderConf
{
  public enum FileStorerSubfolderByEnum
  {
    SN,
    DevName
  } 

  [DataContract]
  public class ScheduleConf
  {
    public ScheduleConf()
    {
      Kind = ScheduleKind.OnceADay;
      OnceDayDays = DayOfWeekFlaggedEnum.All;
      // Only the TimeOfDay part is used; the date part is ignored by both scheduling and the info
      // text.
      OnceDayTimeOfDay = new DateTime(1, 1, 1, 0, 0, 0);
      DwnlAsSoonAsPosAfterFailOrSvcOff = false;
    }
    
    //one kind:
    [DataMember]
    public ScheduleKind Kind { get; set; }
    
    //continous:  On Days:       //flagged 
    [DataMember]
    public DayOfWeekFlaggedEnum OnceDayDays { get; set; }
    //daily: At the time  //time+date in final. whatever
    [DataMember]
    public DateTime OnceDayTimeOfDay{ get; set; }
   
    //Every interval  //enum
    [DataMember]
    public IntervalEnum Interval { get; set; }

    //ONCE AMONTH part
    [DataMember]
    public OnceMonthChoice OnceMonthChoice { get; set; }
  
    /// <summary>
    /// Used only with OnceMonthChoice.OtherDay; its range is not checked here.
    /// </summary>
    [DataMember]
    public int OnceMonthDay { get; set; }
    [DataMember]
    public DateTime OnceMonthTimeOfDay { get; set; }
    
    //in case of deviation from schedule or communication failures 
    [DataMember]
    public bool DwnlAsSoonAsPosAfterFailOrSvcOff{ get; set; }
    
    /// <summary>
    /// Returns the first scheduled moment from startDT; only the OnceADay branch can return false,
    /// the others always return true.
    /// </summary>
    public bool GetNearestPointDT(DateTime startDT, out DateTime nearestPointDT)
    {
      switch (Kind)
      {
        case ScheduleKind.OnceADay: return DayOfWeekHelper.FindNearestPoint(startDT, OnceDayDays, OnceDayTimeOfDay.TimeOfDay, out nearestPointDT);
        case ScheduleKind.IntervalDriven:
          {
            // Rounds startDT up to the next multiple of the interval, for example 10:07 with a 15
            // minute interval gives 10:15.
            nearestPointDT = DateTimeHelper.RoundUp(startDT, IntervalHelper.GetIntervalTimeSpan(Interval));
            return true;
          }
        case ScheduleKind.OnceAMonth:
          {
            switch (OnceMonthChoice)
            {
              case OnceMonthChoice.FirstDay:
                nearestPointDT = DateTimeHelper.GetFirstDayOfMonthNearestPoint(startDT, OnceMonthTimeOfDay.TimeOfDay);
                return true;
              case OnceMonthChoice.LastDay:
                nearestPointDT = DateTimeHelper.GetLastDayOfMonthNearestPoint(startDT, OnceMonthTimeOfDay.TimeOfDay);
                return true;
              case OnceMonthChoice.OtherDay:
                nearestPointDT = DateTimeHelper.GetNDayOfMonthNearestPoint(startDT, OnceMonthDay, OnceMonthTimeOfDay.TimeOfDay);
                return true;
              default:
                throw new InvalidOperationException("ScheduleConf.GetNearestPointDT() Unknown OnceMonthChoice");
            }
          }
        default: throw new InvalidOperationException("ScheduleConf.GetNearestPointDT() Unknown Kind");
      }
    }

    public ScheduleConf Clone()
    {
      return new ScheduleConf()
      {
        Kind = this.Kind,
        OnceDayDays = OnceDayDays,
        OnceDayTimeOfDay = OnceDayTimeOfDay,
        Interval = Interval,
        OnceMonthChoice = OnceMonthChoice,
        OnceMonthDay = OnceMonthDay,
        OnceMonthTimeOfDay = OnceMonthTimeOfDay,
        DwnlAsSoonAsPosAfterFailOrSvcOff = DwnlAsSoonAsPosAfterFailOrSvcOff
      };
    }

    public string ToInfoString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(ScheduleKindHelper.SCHEDULE_KINDS[Kind]);
      switch (Kind)
      {
        case ScheduleKind.OnceADay:
          {
            sb.Append(" ").Append(StrLocal.FixOn_ForWeekDays).Append(" ");
            List<DayOfWeekFlaggedEnum> tmpDays = new List<DayOfWeekFlaggedEnum>();

            // Consecutive selected days are grouped into runs: a run of one or two days is listed
            // by name, longer runs as first...last.
            bool AnyDayWritten = false;
            Action EndCurrentRunOfDays = () =>
            {
              if (tmpDays.Count > 0)
              {
                if (AnyDayWritten) sb.Append(", ");
                if (tmpDays.Count < 3)
                {
                  sb.Append(DayOfWeekHelper.DAYS_OF_WEEK[tmpDays[0]]);
                  if (tmpDays.Count > 1) sb.Append(", ").Append(DayOfWeekHelper.DAYS_OF_WEEK[tmpDays[1]]);
                }
                else
                  sb.Append(DayOfWeekHelper.DAYS_OF_WEEK[tmpDays[0]]).Append("...").Append(DayOfWeekHelper.DAYS_OF_WEEK[tmpDays[tmpDays.Count - 1]]);
                AnyDayWritten = true;
                tmpDays.Clear();
              }
            };
            // Relies on the enum values being in weekday order; None and All are combined values
            // and are skipped so they do not break or join runs.
            foreach(DayOfWeekFlaggedEnum x in Enum.GetValues(typeof(DayOfWeekFlaggedEnum)))
            {
              switch (x)
              {
                case DayOfWeekFlaggedEnum.None: break;
                case DayOfWeekFlaggedEnum.All: break;
                default:
                  {
                    if (OnceDayDays.HasFlag(x)) tmpDays.Add(x);
                    else EndCurrentRunOfDays();
                  }
                  break;
              }
            }
            // Closes a run that reaches the last day, which no unselected day after it would end.
            EndCurrentRunOfDays();
            sb.Append(" ").Append(StrLocal.FixAt_ForTime).Append(" ").Append(OnceDayTimeOfDay.ToShortTimeString());
          }
          break;
        case ScheduleKind.IntervalDriven:
          sb.Append(" ").Append(StrLocal.FixInTheInterval).Append(" ").Append(IntervalHelper.INTERVALS[Interval]);
          break;
        case ScheduleKind.OnceAMonth:
          sb.Append(" ");
          // OtherDay shows the day number; the first and last day choices show their localized
          // name instead.
          if (OnceMonthChoice == OnceMonthChoice.OtherDay)
            sb.Append(string.Format(StrLocal.FmtEvery_i1_DayOfTheMonth, OnceMonthDay));
          else
            sb.Append(string.Format(StrLocal.Fmt_i1_OfTheMonth, OnceMonthChoiceHelper.ONCE_MONTH_CHOICES[OnceMonthChoice]));

          sb.Append(" ").Append(StrLocal.FixAt_ForTime).Append(" ").Append(OnceMonthTimeOfDay.ToShortTimeString());
          break;
        default: throw new NotImplementedException("ScheduleConf.ToInfoString()");
      }
      return sb.ToString();
    }
  }
}
