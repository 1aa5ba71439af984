namespace Melvitia.RecordCodecs.Resources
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
                    resourceMan = new global::System.Resources.ResourceManager("Melvitia.RecordCodecs.Resources.StrLocal", typeof(StrLocal).Assembly);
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

        internal static string FixRecordCodecsAlarmChannel { get { return ResourceManager.GetString("FixRecordCodecsAlarmChannel", resourceCulture); } }

        internal static string FixRecordCodecsChannelNoInput { get { return ResourceManager.GetString("FixRecordCodecsChannelNoInput", resourceCulture); } }

        internal static string FmtRecordCodecsErrorCodeToString { get { return ResourceManager.GetString("FmtRecordCodecsErrorCodeToString", resourceCulture); } }

        internal static string FixInterruptCauseBinary { get { return ResourceManager.GetString("FixInterruptCauseBinary", resourceCulture); } }

        internal static string FixInterruptCauseConfiguration { get { return ResourceManager.GetString("FixInterruptCauseConfiguration", resourceCulture); } }

        internal static string FixInterruptCauseMagnet { get { return ResourceManager.GetString("FixInterruptCauseMagnet", resourceCulture); } }

        internal static string FixInterruptCauseExternalSignal { get { return ResourceManager.GetString("FixInterruptCauseExternalSignal", resourceCulture); } }

        internal static string FixInterruptCauseCommunication { get { return ResourceManager.GetString("FixInterruptCauseCommunication", resourceCulture); } }

        internal static string FixInterruptCauseLowBattery { get { return ResourceManager.GetString("FixInterruptCauseLowBattery", resourceCulture); } }

        internal static string FixInterruptCauseDeviceTurnOff { get { return ResourceManager.GetString("FixInterruptCauseDeviceTurnOff", resourceCulture); } }

        internal static string FixInterruptCauseCounterOverflow { get { return ResourceManager.GetString("FixInterruptCauseCounterOverflow", resourceCulture); } }

        internal static string FixInterruptCauseAlarmEnd { get { return ResourceManager.GetString("FixInterruptCauseAlarmEnd", resourceCulture); } }

        internal static string FixInterruptCauseFullMemory { get { return ResourceManager.GetString("FixInterruptCauseFullMemory", resourceCulture); } }

        internal static string FixInterruptCauseUnknown { get { return ResourceManager.GetString("FixInterruptCauseUnknown", resourceCulture); } }
    }
}
