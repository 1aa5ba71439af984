using System.Collections.Generic;

namespace Melvitia.AutodownloaderConf
{
  public enum ScheduleKind
  {
    OnceADay,
    IntervalDriven,
    OnceAMonth
  }

  public enum OnceMonthChoice
  {
    FirstDay,
    LastDay,
    OtherDay
  }

  public static class ScheduleKindHelper
  {
    /// <summary>
    /// The texts are read from resources once, when the class is first used, so a later change of
    /// StrLocal.Culture does not alter them.
    /// </summary>
    public static readonly Dictionary<ScheduleKind, string> SCHEDULE_KINDS = new Dictionary<ScheduleKind, string>()
    {
      {ScheduleKind.OnceADay,Melvitia.AutodownloaderConf.Resources.StrLocal.KindOnceADay },
      {ScheduleKind.IntervalDriven,Melvitia.AutodownloaderConf.Resources.StrLocal.KindIntervalDriven },
      {ScheduleKind.OnceAMonth,Melvitia.AutodownloaderConf.Resources.StrLocal.KindOnceAMonth }
    };
    
    /// <summary>
    /// Each property indexes the dictionary, so an enum value added without an entry here throws
    /// KeyNotFoundException.
    /// </summary>
    public static string TextOnceADay { get { return SCHEDULE_KINDS[ScheduleKind.OnceADay]; } }
    public static string TextIntervalDriven { get { return SCHEDULE_KINDS[ScheduleKind.IntervalDriven]; } }
    public static string TextOnceAMonth { get { return SCHEDULE_KINDS[ScheduleKind.OnceAMonth]; } }
  }
  public static class OnceMonthChoiceHelper
  {
    /// <summary>
    /// Like SCHEDULE_KINDS, these are captured once under the culture active at first use.
    /// </summary>
    public static readonly Dictionary<OnceMonthChoice, string> ONCE_MONTH_CHOICES = new Dictionary<OnceMonthChoice, string>()
    {
      {OnceMonthChoice.FirstDay,Melvitia.AutodownloaderConf.Resources.StrLocal.OnceMonthChoiceFirstDay },
      {OnceMonthChoice.LastDay,Melvitia.AutodownloaderConf.Resources.StrLocal.OnceMonthChoiceLastDay },
      {OnceMonthChoice.OtherDay,Melvitia.AutodownloaderConf.Resources.StrLocal.OnceMonthChoiceOtherDay }
    };

    public static string TextFirstDay { get { return ONCE_MONTH_CHOICES[OnceMonthChoice.FirstDay]; } }
    public static string TextLastDay { get { return ONCE_MONTH_CHOICES[OnceMonthChoice.LastDay]; } }
    public static string TextOtherDay { get { return ONCE_MONTH_CHOICES[OnceMonthChoice.OtherDay]; } }

  }
}
