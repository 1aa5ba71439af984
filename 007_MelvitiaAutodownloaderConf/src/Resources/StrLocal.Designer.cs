using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Melvitia.AutodownloaderConf.Resources
{
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
  [DebuggerNonUserCode]
  internal class StrLocal
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal StrLocal()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
        {
          resourceMan = new ResourceManager("Melvitia.AutodownloaderConf.Resources.StrLocal", typeof(StrLocal).Assembly);
        }
        return resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
      get { return resourceCulture; }
      set { resourceCulture = value; }
    }

    internal static string FixAt_ForTime { get { return ResourceManager.GetString("FixAt_ForTime", resourceCulture); } }
    internal static string FixInTheInterval { get { return ResourceManager.GetString("FixInTheInterval", resourceCulture); } }
    internal static string FixOn_ForWeekDays { get { return ResourceManager.GetString("FixOn_ForWeekDays", resourceCulture); } }
    internal static string Fmt_i1_OfTheMonth { get { return ResourceManager.GetString("Fmt_i1_OfTheMonth", resourceCulture); } }
    internal static string FmtEvery_i1_DayOfTheMonth { get { return ResourceManager.GetString("FmtEvery_i1_DayOfTheMonth", resourceCulture); } }
    internal static string KindIntervalDriven { get { return ResourceManager.GetString("KindIntervalDriven", resourceCulture); } }
    internal static string KindOnceADay { get { return ResourceManager.GetString("KindOnceADay", resourceCulture); } }
    internal static string KindOnceAMonth { get { return ResourceManager.GetString("KindOnceAMonth", resourceCulture); } }
    internal static string OnceMonthChoiceFirstDay { get { return ResourceManager.GetString("OnceMonthChoiceFirstDay", resourceCulture); } }
    internal static string OnceMonthChoiceLastDay { get { return ResourceManager.GetString("OnceMonthChoiceLastDay", resourceCulture); } }
    internal static string OnceMonthChoiceOtherDay { get { return ResourceManager.GetString("OnceMonthChoiceOtherDay", resourceCulture); } }
  }
}
