/*
 * Exposes the print settings of a FastReport report as plain properties, so callers can set
 * printer, page range, copies, collation, duplex, paper source and sheet layout without handling
 * FastReport enum types. Every getter reads from, and every setter writes straight into,
 * PrintSettings of the inherited report field, so no values are kept here and a change applies to
 * that report at once. Enum-backed settings appear as int and are cast in both directions.
 */
using System;
using System.Windows.Forms;

using System.Drawing.Printing;
using FastReport;

using Melvitia.Reports.Constants;


namespace Melvitia.Reports.Common
{
    /// <summary>
    /// Only code in this assembly can create instances, from a report and its main page handed on
    /// to the base class.
    /// </summary>
    public class ReportSetupPrint : ReportSetupBase
    {
        #region Properties

        /// <summary>
        /// The printer name is stored as given; it is not checked here against installed printers.
        /// </summary>
        public string Printer
        {
            get
            {
                return (this.report.PrintSettings.Printer);
            }
            set
            {
                this.report.PrintSettings.Printer = value;
            }
        }
        public bool PrintToFile
        {
            get
            {
                return (this.report.PrintSettings.PrintToFile);
            }
            set
            {
                this.report.PrintSettings.PrintToFile = value;
            }
        }
        /// <summary>
        /// The int is the numeric value of FastReport.PageRange, and the setter's cast does not
        /// check it against the enum's members, so callers must pass a defined value.
        /// </summary>
        public int PageRange
        {
            get
            {
                return ((int)this.report.PrintSettings.PageRange);
            }
            set
            {
                report.PrintSettings.PageRange = (FastReport.PageRange)value;
            }
        }
        /// <summary>
        /// Holds the page list text that FastReport reads when the range selects specific pages; no
        /// parsing happens here.
        /// </summary>
        public string PageNumbers
        {
            get
            {
                return (this.report.PrintSettings.PageNumbers);
            }
            set
            {
                report.PrintSettings.PageNumbers = value;
            }
        }
        public int Copies
        {
            get
            {
                return (this.report.PrintSettings.Copies);
            }
            set
            {
                report.PrintSettings.Copies = value;
            }
        }
        public bool Collate
        {
            get
            {
                return (this.report.PrintSettings.Collate);
            }
            set
            {
                report.PrintSettings.Collate = value;
            }
        }
        public int PrintPages
        {
            get
            {
                return ((int)this.report.PrintSettings.PrintPages);
            }
            set
            {
                this.report.PrintSettings.PrintPages = (FastReport.PrintPages)value;
            }
        }
        public bool Reverse
        {
            get
            {
                return (this.report.PrintSettings.Reverse);
            }
            set
            {
                this.report.PrintSettings.Reverse = value;
            }
        }
        /// <summary>
        /// Maps to System.Drawing.Printing.Duplex, whose values are not consecutive: for example 2
        /// selects Horizontal, 3 Vertical and -1 Default.
        /// </summary>
        public int Duplex
        {
            get
            {
                return ((int)this.report.PrintSettings.Duplex);
            }
            set
            {
                this.report.PrintSettings.Duplex = (System.Drawing.Printing.Duplex)value;
            }
        }
        /// <summary>
        /// Unlike the enum-backed properties, PaperSource is already an int in PrintSettings, so it
        /// passes through without a cast.
        /// </summary>
        public int PaperSource
        {
            get
            {
                return (this.report.PrintSettings.PaperSource);
            }
            set
            {
                this.report.PrintSettings.PaperSource = value;
            }
        }
        /// <summary>
        /// Cast to FastReport.PrintMode; the sheet width, sheet height and pages-on-sheet
        /// properties below are separate settings stored beside it.
        /// </summary>
        public int PrintMode
        {
            get
            {
                return ((int)this.report.PrintSettings.PrintMode);
            }
            set
            {
                this.report.PrintSettings.PrintMode = (FastReport.PrintMode)value;
            }
        }
        public float PrintOnSheetWidth
        {
            get
            {
                return (this.report.PrintSettings.PrintOnSheetWidth);
            }
            set
            {
                this.report.PrintSettings.PrintOnSheetWidth = value;
            }
        }
        public float PrintOnSheetHeight
        {
            get
            {
                return (this.report.PrintSettings.PrintOnSheetHeight);
            }
            set
            {
                this.report.PrintSettings.PrintOnSheetHeight = value;
            }
        }
        /// <summary>
        /// Cast to FastReport.PagesOnSheet in both directions, so the int is that enum's numeric
        /// value.
        /// </summary>
        public int PagesOnSheet
        {
            get
            {
                return ((int)this.report.PrintSettings.PagesOnSheet);
            }
            set
            {
                this.report.PrintSettings.PagesOnSheet = (FastReport.PagesOnSheet)value;
            }
        }

        #endregion Properties

        #region Constructors and destructor

        /// <summary>
        /// Adds no fields or steps of its own; all settings live in the report passed in.
        /// </summary>
        internal ReportSetupPrint(FastReport.Report report, FastReport.ReportPage pageMain)
            : base(report, pageMain)
        {
        }

        #endregion Constructors and destructor
    }
}
