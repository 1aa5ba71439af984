/*
 * Holds fixed text pieces used for column names, empty or space filler, value-min-max brackets and
 * value formatting.
 */
namespace Melvitia.Record.RecordDataTypes.Constants
{
    public static class StrConst
    {
        public const string FixDateTimeNameColumn = "Date";

        public const string FixEmpty = "";

        public const string FixSpace = " ";

        public const string FixValueMinMaxLeft = " (";
        public const string FixValueMinMaxMiddle = " | ";
        public const string FixValueMinMaxRight = ")";

        /// <summary>
        /// With FmtValuePart2, this wraps a format spec into "{0,6:…}", which right-aligns argument
        /// 0 in six characters.
        /// </summary>
        public const string FmtValuePart1 = "{0,6:";

        public const string FmtValuePart2 = "}";
    }
}
