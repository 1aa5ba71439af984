namespace Melvitia.DateTimeUtils.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StrLocal
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal StrLocal()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Melvitia.DateTimeUtils.Resources.StrLocal", typeof(StrLocal).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string _10min { get { return ResourceManager.GetString("_10min", resourceCulture); } }

        internal static string _10s { get { return ResourceManager.GetString("_10s", resourceCulture); } }

        internal static string _12hour { get { return ResourceManager.GetString("_12hour", resourceCulture); } }

        internal static string _15min { get { return ResourceManager.GetString("_15min", resourceCulture); } }

        internal static string _15s { get { return ResourceManager.GetString("_15s", resourceCulture); } }

        internal static string _1hour { get { return ResourceManager.GetString("_1hour", resourceCulture); } }

        internal static string _1min { get { return ResourceManager.GetString("_1min", resourceCulture); } }

        internal static string _1s { get { return ResourceManager.GetString("_1s", resourceCulture); } }

        internal static string _20min { get { return ResourceManager.GetString("_20min", resourceCulture); } }

        internal static string _20s { get { return ResourceManager.GetString("_20s", resourceCulture); } }

        internal static string _2hour { get { return ResourceManager.GetString("_2hour", resourceCulture); } }

        internal static string _2min { get { return ResourceManager.GetString("_2min", resourceCulture); } }

        internal static string _2s { get { return ResourceManager.GetString("_2s", resourceCulture); } }

        internal static string _30min { get { return ResourceManager.GetString("_30min", resourceCulture); } }

        internal static string _30s { get { return ResourceManager.GetString("_30s", resourceCulture); } }

        internal static string _3hour { get { return ResourceManager.GetString("_3hour", resourceCulture); } }

        internal static string _3min { get { return ResourceManager.GetString("_3min", resourceCulture); } }

        internal static string _3s { get { return ResourceManager.GetString("_3s", resourceCulture); } }

        internal static string _4hour { get { return ResourceManager.GetString("_4hour", resourceCulture); } }

        internal static string _4min { get { return ResourceManager.GetString("_4min", resourceCulture); } }

        internal static string _4s { get { return ResourceManager.GetString("_4s", resourceCulture); } }

        internal static string _5min { get { return ResourceManager.GetString("_5min", resourceCulture); } }

        internal static string _5s { get { return ResourceManager.GetString("_5s", resourceCulture); } }

        internal static string _6hour { get { return ResourceManager.GetString("_6hour", resourceCulture); } }

        internal static string _8hour { get { return ResourceManager.GetString("_8hour", resourceCulture); } }

        internal static string Friday { get { return ResourceManager.GetString("Friday", resourceCulture); } }

        internal static string Monday { get { return ResourceManager.GetString("Monday", resourceCulture); } }

        internal static string Saturday { get { return ResourceManager.GetString("Saturday", resourceCulture); } }

        internal static string Sunday { get { return ResourceManager.GetString("Sunday", resourceCulture); } }

        internal static string Thursday { get { return ResourceManager.GetString("Thursday", resourceCulture); } }

        internal static string Tuesday { get { return ResourceManager.GetString("Tuesday", resourceCulture); } }

        internal static string Wednesday { get { return ResourceManager.GetString("Wednesday", resourceCulture); } }
    }
}
