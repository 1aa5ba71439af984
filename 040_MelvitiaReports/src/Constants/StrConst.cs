/*
 * Collects the fixed strings the report code uses: names of FastReport components and data
 * sources, column names of the states and values tables, file dialog filters, font names, a number
 * format and templates for bound expressions. Templates holding {0} and {1} are meant for
 * string.Format, and the bracketed ones yield FastReport expressions such as
 * [ValuesTable.DateTimes]. All values are compile-time constants, so any assembly that references
 * them copies them in at build time and needs rebuilding after a change.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Printing;
using FastReport;



namespace Melvitia.Reports.Constants
{
    public static class StrConst
    {
        #region Fix values constants declaration

        // general purpose constants

        public const string FixEmpty = "";
        public const string FixFontTahoma = "Tahoma";
        public const string FixFontSourceSansPro = "Source Sans Pro";
        public const string FixDataInfoName = "dataInfo";
        public const string FixFooterMainName = "footerMain";
        public const string FixTableInfoName = "tableInfo";
        public const string FixTextDateTimeName = "textDateTime";
        public const string FixTextEndReportName = "textEndReport";
        public const string FixTextMainTitleName = "textMainTitle";
        public const string FixTextPageNumName = "textPageNum";
        public const string FixTitleMainName = "titleMain";

        // declare Trend chart components constants

        public const string FixDataChartsName = "dataCharts";
        public const string FixReportDataSourceName = "ChartDataObjects";
        public const string FixPictureChartImageName = "pictureChartImage";
        public const string FixTextChartTitleName = "textChartTitle";
        /// <summary>
        /// Formatted with the chart data source name this gives ChartDataObjects.Image, a column
        /// path without brackets, while the title template below adds brackets so the text is read
        /// as an expression: [ChartDataObjects.Title].
        /// </summary>
        public const string FmtPictureChartImageDataColumn = "{0}.Image";
        public const string FmtTextChartTitleText = "[{0}.Title]";

        // declare images gallery components constants

        public const string FixDataImagesName = "dataImages";
        public const string FixImagesDataSourceName = "ImageDataObjects";
        public const string FixPictureImageName = "pictureImage";
        public const string FmtPictureImageDataColumn = "{0}.Image";

        // declare file open/save components constants

        public const string FixExtensionPDF = "*.pdf";
        public const string FixExtensionXLSX = "*.xlsx";
        /// <summary>
        /// File dialog filter syntax: a description, a pipe, then the pattern; two filters can be
        /// joined with one more pipe.
        /// </summary>
        public const string FixFilterPDF = "Adobe Acrobat (*.pdf)|*.pdf";
        public const string FixFilterXLSX = "MS Excel (*.xlsx)|*.xlsx";

        // declare analog/binary data report components constants

        public const string FixPageMainName = "pageMain";
        public const string FixDataAnalogName = "dataAnalog";
        public const string FixDataBinaryName = "dataBinary";
        public const string FixErrorMarker = "! ";
        /// <summary>
        /// Standard .NET numeric format with three decimals and group separators, so 1234.5 gives
        /// 1,234.500 under an English culture.
        /// </summary>
        public const string FixFormatValueN3 = "N3";
        public const string FixTableAnalogName = "tableAnalog";
        public const string FixTableBinaryName = "tableBinary";
        public const string FixTextAnalogName = "textAnalog";
        public const string FixTextBinaryName = "textBinary";

        /// <summary>
        /// Glyph shown in a state cell when a flag is active; the one below marks an inactive flag.
        /// </summary>
        public const string FixActiveStateCellText = "■";
        public const string FixDataTableStatesName = "dataTableStates";
        public const string FixDataTableValuesName = "dataTableValues";
        public const string FixInactiveStateCellText = "❒";
        
        /// <summary>
        /// The states table has a DateTimes column followed by ten further columns, named by the
        /// Col02 to Col11 constants.
        /// </summary>
        public const string FixStatesDataTableName = "StatesTable";
        public const string FixStatesTableNameCol01 = "DateTimes";
        public const string FixStatesTableNameCol02 = "AudioAlarmActive";
        public const string FixStatesTableNameCol03 = "AlarmOutputActive";
        public const string FixStatesTableNameCol04 = "ExternalPowerLost";
        public const string FixStatesTableNameCol05 = "MeasurementError";
        public const string FixStatesTableNameCol06 = "ConfigurationError";
        public const string FixStatesTableNameCol07 = "SelfTestError";
        public const string FixStatesTableNameCol08 = "MemoryLimitReached";
        public const string FixStatesTableNameCol09 = "RTCError";
        public const string FixStatesTableNameCol10 = "EnableSignalActive";
        public const string FixStatesTableNameCol11 = "Action";

        /// <summary>
        /// Same value as the states table name above, so the data source and the table carry one
        /// name and must be changed together.
        /// </summary>
        public const string FixStatesTableSourceName = "StatesTable";
        public const string FixTableStatesName = "tableStates";
        public const string FixTableValuesName = "tableValues";
        public const string FixValuesDataTableName = "ValuesTable";
        
        public const string FixValuesTableNameCol01 = "DateTimes";
        public const string FixValuesTableSourceName = "ValuesTable";

        /// <summary>
        /// Formatting with StatesTable and AudioAlarmActive yields [StatesTable.AudioAlarmActive],
        /// which binds a table cell to that column.
        /// </summary>
        public const string FmtTableStatesCellText = "[{0}.{1}]";
        public const string FmtTableValuesCellText = "[{0}.{1}]";

        #endregion Fix values constants declaration
    }
}
