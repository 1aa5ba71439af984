namespace Melvitia.MSXUtils.Constants
{
    /// <summary>
    /// Names used in exception messages and format strings; changing them changes message text
    /// only.
    /// </summary>
    public static class StrConst
    {
        /// <summary>
        /// Array names passed to the argument checks, matched by the Index and Length names below.
        /// </summary>
        public const string FixArrayNameDevConf = "devConf";
        public const string FixArrayNameDevData = "devData";
        public const string FixArrayNameDevInfo = "devInfo";
        public const string FixArrayNameMSX = "msx";
        public const string FixArrayNamePCInfo = "pcInfo";
        
        public const string FixIndexNameDevConf = "devConfIndex";
        public const string FixIndexNameDevData = "devDataIndex";
        public const string FixIndexNameDevInfo = "devInfoIndex";
        public const string FixIndexNameMSX = "msxIndex";
        public const string FixIndexNamePCInfo = "pcInfoIndex";
        
        public const string FixLengthNameDevConf = "devConfLength";
        public const string FixLengthNameDevData = "devDataLength";
        public const string FixLengthNameDevInfo = "devInfoLength";
        public const string FixLengthNameMSX = "msxLength";
        public const string FixLengthNamePCInfo = "pcInfoLength";

        /// <summary>
        /// Each format takes one argument, the parameter name or the offending value.
        /// </summary>
        public const string FmtExceptionArgIsNeg = "Argument '{0}' must not be negative.";
        public const string FmtExceptionArgIsNull = "Argument '{0}' must not be null.";
        public const string FmtExceptionIdxOutOf = "Array index {0} is out of bounds.";
        public const string FmtExceptionValOutOf = "Value {0} is out of range.";
        public const string FmtExceptionValOverflow = "Value '{0}' exceeds the data type range.";

        /// <summary>
        /// Builds names like prefix_123456_789012.msx: argument 0 is the prefix, then six values
        /// each padded to at least two digits.
        /// </summary>
        public const string FmtMakeFileName = "{0}_{1:00}{2:00}{3:00}_{4:00}{5:00}{6:00}.msx";
    }
}
