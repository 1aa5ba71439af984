namespace Melvitia.Record.RecordDataTypes.Resources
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
                    resourceMan = new global::System.Resources.ResourceManager("Melvitia.Record.RecordDataTypes.Resources.StrLocal", typeof(StrLocal).Assembly);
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

        internal static string FixRecDtaTypesModelDateTime { get { return ResourceManager.GetString("FixRecDtaTypesModelDateTime", resourceCulture); } }

        internal static string FixRecDtaTypesModelError { get { return ResourceManager.GetString("FixRecDtaTypesModelError", resourceCulture); } }

        internal static string FixRecDtaTypesModelMinMax { get { return ResourceManager.GetString("FixRecDtaTypesModelMinMax", resourceCulture); } }

        internal static string FixRecDtaTypesValueNA { get { return ResourceManager.GetString("FixRecDtaTypesValueNA", resourceCulture); } }

        internal static string FixRecGUIDeviceStates { get { return ResourceManager.GetString("FixRecGUIDeviceStates", resourceCulture); } }
    }
}
