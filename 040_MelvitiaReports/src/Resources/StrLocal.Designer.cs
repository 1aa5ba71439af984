namespace Melvitia.Reports.Resources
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
                    resourceMan = new global::System.Resources.ResourceManager("Melvitia.Reports.Resources.StrLocal", typeof(StrLocal).Assembly);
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

        internal static string FixReportsBaseEndReport { get { return ResourceManager.GetString("FixReportsBaseEndReport", resourceCulture); } }

        internal static string FixReportsChartDescription { get { return ResourceManager.GetString("FixReportsChartDescription", resourceCulture); } }

        internal static string FixReportsCommonDeviceName { get { return ResourceManager.GetString("FixReportsCommonDeviceName", resourceCulture); } }

        internal static string FixReportsCommonFileName { get { return ResourceManager.GetString("FixReportsCommonFileName", resourceCulture); } }

        internal static string FixReportsCommonRecordDescription { get { return ResourceManager.GetString("FixReportsCommonRecordDescription", resourceCulture); } }

        internal static string FixReportsCommonRecordInterval { get { return ResourceManager.GetString("FixReportsCommonRecordInterval", resourceCulture); } }

        internal static string FixReportsCommonSerialNumber { get { return ResourceManager.GetString("FixReportsCommonSerialNumber", resourceCulture); } }

        internal static string FixReportsStatsAnalogChannels { get { return ResourceManager.GetString("FixReportsStatsAnalogChannels", resourceCulture); } }

        internal static string FixReportsStatsAnalogTitleCol01 { get { return ResourceManager.GetString("FixReportsStatsAnalogTitleCol01", resourceCulture); } }

        internal static string FixReportsStatsAnalogTitleCol02 { get { return ResourceManager.GetString("FixReportsStatsAnalogTitleCol02", resourceCulture); } }

        internal static string FixReportsStatsAnalogTitleCol03 { get { return ResourceManager.GetString("FixReportsStatsAnalogTitleCol03", resourceCulture); } }

        internal static string FixReportsStatsAnalogTitleCol04 { get { return ResourceManager.GetString("FixReportsStatsAnalogTitleCol04", resourceCulture); } }

        internal static string FixReportsStatsAnalogTitleCol05 { get { return ResourceManager.GetString("FixReportsStatsAnalogTitleCol05", resourceCulture); } }

        internal static string FixReportsStatsAnalogTitleCol06 { get { return ResourceManager.GetString("FixReportsStatsAnalogTitleCol06", resourceCulture); } }

        internal static string FixReportsStatsAnalogTitleCol07 { get { return ResourceManager.GetString("FixReportsStatsAnalogTitleCol07", resourceCulture); } }

        internal static string FixReportsStatsAnalogValuesError { get { return ResourceManager.GetString("FixReportsStatsAnalogValuesError", resourceCulture); } }

        internal static string FixReportsStatsBinaryChannels { get { return ResourceManager.GetString("FixReportsStatsBinaryChannels", resourceCulture); } }

        internal static string FixReportsStatsBinaryInterrupt { get { return ResourceManager.GetString("FixReportsStatsBinaryInterrupt", resourceCulture); } }

        internal static string FixReportsStatsBinaryTitleCol01 { get { return ResourceManager.GetString("FixReportsStatsBinaryTitleCol01", resourceCulture); } }

        internal static string FixReportsStatsBinaryTitleCol02 { get { return ResourceManager.GetString("FixReportsStatsBinaryTitleCol02", resourceCulture); } }

        internal static string FixReportsStatsBinaryTitleCol03 { get { return ResourceManager.GetString("FixReportsStatsBinaryTitleCol03", resourceCulture); } }

        internal static string FixReportsStatsBinaryTitleCol04 { get { return ResourceManager.GetString("FixReportsStatsBinaryTitleCol04", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol01 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol01", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol02 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol02", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol03 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol03", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol04 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol04", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol05 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol05", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol06 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol06", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol07 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol07", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol08 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol08", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol09 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol09", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol10 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol10", resourceCulture); } }

        internal static string FixReportsValuesStatesTitleCol11 { get { return ResourceManager.GetString("FixReportsValuesStatesTitleCol11", resourceCulture); } }

        internal static string FmtReportsBaseDateTime { get { return ResourceManager.GetString("FmtReportsBaseDateTime", resourceCulture); } }

        internal static string FmtReportsBasePageNumber { get { return ResourceManager.GetString("FmtReportsBasePageNumber", resourceCulture); } }

        internal static string FmtReportsCommonRecordFromTo { get { return ResourceManager.GetString("FmtReportsCommonRecordFromTo", resourceCulture); } }
    }
}
