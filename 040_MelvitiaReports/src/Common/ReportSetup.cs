/*
 * Wraps a FastReport page so callers can read and change its paper size, orientation and margins
 * without handling the FastReport objects directly. Each ReportSetupPage property reads from or
 * writes straight through to the ReportPage held by the base class. A change therefore takes
 * effect on that page at once, and nothing is cached here.
 */
using FastReport;

namespace Melvitia.Reports.Common
{
#pragma warning disable 1591
    public class ReportSetupBase
    {
        /// <summary>
        /// Kept for derived setup classes; ReportSetupPage itself uses only pageMain.
        /// </summary>
        protected Report report;
        protected ReportPage pageMain;

        /// <summary>
        /// Internal, so setup objects can only be created around a report and page from within this
        /// assembly.
        /// </summary>
        internal ReportSetupBase(Report report, ReportPage pageMain)
        {
            this.report = report;
            this.pageMain = pageMain;
        }
    }

    public class ReportSetupPage : ReportSetupBase
    {
        public float PaperWidth
        {
            get { return this.pageMain.PaperWidth; }
            set { this.pageMain.PaperWidth = value; }
        }

        public float PaperHeight
        {
            get { return this.pageMain.PaperHeight; }
            set { this.pageMain.PaperHeight = value; }
        }

        public bool Landscape
        {
            get { return this.pageMain.Landscape; }
            set { this.pageMain.Landscape = value; }
        }

        public float LeftMargin
        {
            get { return this.pageMain.LeftMargin; }
            set { this.pageMain.LeftMargin = value; }
        }

        public float TopMargin
        {
            get { return this.pageMain.TopMargin; }
            set { this.pageMain.TopMargin = value; }
        }

        public float RightMargin
        {
            get { return this.pageMain.RightMargin; }
            set { this.pageMain.RightMargin = value; }
        }

        public float BottomMargin
        {
            get { return this.pageMain.BottomMargin; }
            set { this.pageMain.BottomMargin = value; }
        }

        internal ReportSetupPage(Report report, ReportPage pageMain) : base(report, pageMain)
        {
        }
    }
#pragma warning restore 1591
}
