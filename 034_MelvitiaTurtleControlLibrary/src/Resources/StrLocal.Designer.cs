namespace Melvitia.Turtle.ControlLibrary.Resources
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
                    resourceMan = new global::System.Resources.ResourceManager("Melvitia.Turtle.ControlLibrary.Resources.StrLocal", typeof(StrLocal).Assembly);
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

        internal static string Avg { get { return ResourceManager.GetString("Avg", resourceCulture); } }

        internal static string FixCtrlLibStateDone { get { return ResourceManager.GetString("FixCtrlLibStateDone", resourceCulture); } }

        internal static string FixCtrlLibStateFail { get { return ResourceManager.GetString("FixCtrlLibStateFail", resourceCulture); } }

        internal static string FixCtrlLibSwitchBoolToStringFalse { get { return ResourceManager.GetString("FixCtrlLibSwitchBoolToStringFalse", resourceCulture); } }

        internal static string FixCtrlLibSwitchBoolToStringTrue { get { return ResourceManager.GetString("FixCtrlLibSwitchBoolToStringTrue", resourceCulture); } }

        internal static string FixCtrlLibValueAlarmEnd { get { return ResourceManager.GetString("FixCtrlLibValueAlarmEnd", resourceCulture); } }

        internal static string FixCtrlLibValueAlarmNone { get { return ResourceManager.GetString("FixCtrlLibValueAlarmNone", resourceCulture); } }

        internal static string FixCtrlLibValueAlarmStart { get { return ResourceManager.GetString("FixCtrlLibValueAlarmStart", resourceCulture); } }

        internal static string Max { get { return ResourceManager.GetString("Max", resourceCulture); } }

        internal static string Min { get { return ResourceManager.GetString("Min", resourceCulture); } }
    }
}
