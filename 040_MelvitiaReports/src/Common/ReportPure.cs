/*
 * Holds a template FastReport report with one empty page named pageMain, plus page and print setup
 * wrappers over it, and produces output from it on demand. Each output method creates a new Report
 * and calls the virtual BuildReport, which copies the template into it by saving and reloading
 * through a memory stream. Derived classes then add bands to the copied pageMain, and the report
 * is prepared and previewed, printed or exported. The copy is disposed after each call, and the
 * template itself is never modified while building, so it serves every later call. Disposal
 * releases the template and the environment settings under a lock.
 */
using FastReport.Data;
using FastReport.Export.OoXML;
using FastReport.Export.Pdf;
using FastReport.Utils;
using System;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Melvitia.Reports.Common
{
    public class ReportPure : IDisposable
    {
        /// <summary>
        /// Lock object held while the template and settings are disposed.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// Set once disposal has run, so a second Dispose call does nothing.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Every built report is a copy of this template, so settings applied through SetupPage,
        /// SetupPrint and SmoothGraphics reach all later outputs.
        /// </summary>
        private FastReport.Report reportPure;
        private FastReport.EnvironmentSettings eSettings;


        //---------------------------------------------------------
        private void Dispose(bool disposeManaged)
        {
            // Проверка на повторое удаление
            if (!disposed)
            {
                // From the finalizer disposeManaged is false, so the managed FastReport objects
                // are left alone and only the flag is set.
                if (disposeManaged)
                {
                    // Реализация удаления управляемых ресурсов                    
                    //--------------------------------------------
                    bool lockTaken = false;
                    try
                    {
                        // The lockTaken overload lets the finally block call Exit only when the
                        // lock was actually acquired.
                        Monitor.Enter(sync, ref lockTaken);
                        //-------------------------------------------------
                        if (reportPure != null) reportPure.Dispose();
                        if (eSettings != null) eSettings.Dispose();
                    }
                    finally
                    {
                        if (lockTaken) Monitor.Exit(sync);
                    }
                }
                // Пометка о полном удалении
                disposed = true;
            }
        }
        //---------------------------------------------------------
        // Деструктор
        ~ReportPure()
        {
            Dispose(false);
        }
        //---------------------------------------------------------
        // Деструктор объекта для явного вызова
        public void Dispose()
        {
            Dispose(true);

            // подавить вызов деструктора в классе-наследнике
            GC.SuppressFinalize(this);
        }
        //---------------------------------------------------------
        protected FastReport.ReportPage FindPageMain(FastReport.Report report)
        {
            // Scans pages from last to first and returns the first ReportPage named pageMain it
            // meets, or null if there is none; setting i to -1 ends the loop.
            FastReport.ReportPage pageMain = null;
            for (int i = report.Pages.Count - 1; i >= 0; i--)
            {
                FastReport.Base page = report.Pages[i];
                if (page is FastReport.ReportPage && page.Name.Equals("pageMain"))
                {
                    i = -1;
                    pageMain = page as FastReport.ReportPage;
                }
            }
            return pageMain;
        }
        //---------------------------------------------------------
        protected virtual FastReport.ReportPage BuildReport(FastReport.Report report, bool exportToExcel)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Saving and reloading copies the whole template, including page setup and the
                // saved printer, into report while the template itself stays as it is.
                reportPure.Save(stream);
                stream.Position = 0;
                report.Load(stream);
            }
            // Derived overrides call this first and then add their bands to the returned page.
            return FindPageMain(report);
        }
        //---------------------------------------------------------
        public bool SmoothGraphics
        {
            get
            {
                return reportPure.SmoothGraphics;
            }
            set
            {
                reportPure.SmoothGraphics = value;
            }
        }
        public ReportSetupPage SetupPage { get; private set; }
        public ReportSetupPrint SetupPrint { get; private set; }
        //---------------------------------------------------------
        public ReportPure()
        {
            reportPure = new FastReport.Report();
            // DoublePass makes Prepare run the report in two passes; with ConvertNulls off, null
            // data values are not converted.
            reportPure.DoublePass = true;
            reportPure.ConvertNulls = false;
            // The chosen printer is saved with the template and so carried into each copy built
            // from it.
            reportPure.PrintSettings.SavePrinterWithReport = true;
            //-------------------------------------------
            FastReport.ReportPage page = new FastReport.ReportPage();
            page.Name = "pageMain";
            reportPure.Pages.Add(page);
            //-------------------------------------------
            SetupPage = new ReportSetupPage(reportPure, page);
            SetupPrint = new ReportSetupPrint(reportPure, page);
            //-------------------------------------------
            eSettings = new FastReport.EnvironmentSettings();
            eSettings.PreviewSettings.Buttons =
                FastReport.PreviewButtons.Print |
                FastReport.PreviewButtons.Find |
                FastReport.PreviewButtons.Zoom |
                FastReport.PreviewButtons.PageSetup |
                FastReport.PreviewButtons.Navigator |
                FastReport.PreviewButtons.Close;
            eSettings.UIStyle = FastReport.Utils.UIStyle.Office2007Black;
            eSettings.ReportSettings.ShowPerformance = true;
        }
        //---------------------------------------------------------
        public void Show(bool showPrinterDialog)
        {
            // A fresh report is built and prepared for each call; if Prepare returns false,
            // nothing is shown.
            using (FastReport.Report report = new FastReport.Report())
            {
                BuildReport(report, false);
                //-----------------------------------------------------
                report.PrintSettings.ShowDialog = showPrinterDialog;
                if (report.Prepare())
                {
                    report.ShowPrepared();
                }
            }
        }
        /// <summary>
        /// Parameterless Show asks for the printer dialog, while parameterless Print below prints
        /// without it.
        /// </summary>
        public void Show()
        {
            Show(true);
        }
        //---------------------------------------------------------
        public void Print(bool showPrinterDialog)
        {
            using (FastReport.Report report = new FastReport.Report())
            {
                BuildReport(report, false);
                //-----------------------------------------------------
                report.PrintSettings.ShowDialog = showPrinterDialog;
                if (report.Prepare())
                {
                    report.Print();
                }
            }
        }
        public void Print()
        {
            Print(false);
        }
        //---------------------------------------------------------
        public void ExportToAdobe(string directory, string fileName)
        {
            // The file dialog comes first; the report is only built and prepared after the user
            // confirms a file name.
            using (FastReport.Export.Pdf.PDFExport pdf = new PDFExport())
            {
                using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
                {
                    dialog.DefaultExt = "*.pdf";
                    dialog.Filter = "Adobe Acrobat (*.pdf)|*.pdf";
                    dialog.InitialDirectory = directory;
                    dialog.RestoreDirectory = true;
                    dialog.FileName = fileName;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        using (FastReport.Report report = new FastReport.Report())
                        {
                            BuildReport(report, false);
                            if (report.Prepare())
                            {
                                report.Export(pdf, dialog.FileName);
                            }
                        }
                    }
                }
            }
        }
        //-----------------------------------------------------------
        public void ExportToExcel(string directory, string fileName)
        {
            using (FastReport.Export.OoXML.Excel2007Export excel = new Excel2007Export())
            {
                // WYSIWYG layout with DataOnly set and PageBreaks off, so the sheet is not split
                // at report page boundaries.
                excel.Wysiwyg = true;
                excel.PageBreaks = false;
                excel.DataOnly = true;
                using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
                {
                    dialog.DefaultExt = "*.xlsx";
                    dialog.Filter = "MS Excel (*.xlsx)|*.xlsx";
                    dialog.InitialDirectory = directory;
                    dialog.RestoreDirectory = true;
                    dialog.FileName = fileName;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        using (FastReport.Report report = new FastReport.Report())
                        {
                            // exportToExcel is true only on this path, so overrides can tell a
                            // spreadsheet build from preview, print and PDF.
                            BuildReport(report, true);
                            if (report.Prepare())
                            {
                                report.Export(excel, dialog.FileName);
                            }
                        }
                    }
                }
            }
        }
        //-----------------------------------------------------------
    }
}
