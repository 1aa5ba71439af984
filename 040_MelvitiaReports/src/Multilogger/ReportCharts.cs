/*
 * Produces a chart report: the common title, footer and four-row info table from ReportBase,
 * followed by one block per chart holding its title and its image scaled to the printable width.
 * Import stores the header title, fills the info table and keeps the list of charts. BuildReport
 * registers that list as a data source, lets the base build the page, then adds a data band bound
 * to it. For each list item the band prints the title expression and a picture whose size the
 * AfterData handler sets once the image is known.
 */
using Melvitia.Reports.Common;
using Melvitia.Reports.Resources;
using FastReport;
using FastReport.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Font = System.Drawing.Font;

namespace Melvitia.Reports.Multilogger
{
    /// <summary>
    /// One list entry: a caption and the image printed under it; the report reads both through the
    /// registered data source by property name.
    /// </summary>
    public class ReportChartDataObject
    {
        public string Title { get; private set; }
        public System.Drawing.Image Image { get; private set; }
        public ReportChartDataObject(string title, System.Drawing.Image image)
        {
            Title = title;
            Image = image;
        }
    }
    //-------------------------------------------------------------
    public sealed class ReportCharts : ReportBase
    {
        //---------------------------------------------------------
        private List<ReportChartDataObject> chartDataObjects;
        //---------------------------------------------------------
        private void PictureChartImageAfterDataEvent(object sender, EventArgs e)
        {
            // Resize Image                    
            if (sender is FastReport.PictureObject)
            {
                // Runs after each picture receives its image. Width is set to the printable width
                // and height follows the image aspect ratio, e.g. an 800 by 600 image on 190 mm
                // printable width becomes 190 mm by 142.5 mm. Missing or zero-sized images, and
                // pictures not on a ReportPage, keep their current size.
                FastReport.PictureObject pictureObject = sender as FastReport.PictureObject;
                if (pictureObject.Image != null)
                {
                    float imageWidth = pictureObject.Image.Width;
                    float imageHeight = pictureObject.Image.Height;
                    if (imageWidth > 0 && imageHeight > 0)
                    {
                        FastReport.ReportPage page = pictureObject.Page as FastReport.ReportPage;
                        if (page != null)
                        {
                            float paperWidth = Units.Millimeters * (page.PaperWidth - page.LeftMargin - page.RightMargin);
                            float scaleFactor = imageHeight / imageWidth;
                            float paperHeight = paperWidth * scaleFactor;
                            pictureObject.Width = paperWidth;
                            pictureObject.Height = paperHeight;
                        }
                    }
                }
            }
        }
        //---------------------------------------------------------
        protected override FastReport.ReportPage BuildReport(FastReport.Report report, bool exportToExcel)
        {
            // The same name is used for the registration, the band binding, the title expression
            // and the image column below, so all of them must match.
            string dataSource = "ChartDataObjects";
            report.RegisterData(chartDataObjects, dataSource);
            report.GetDataSource(dataSource).Enabled = true;
            //-------------------------------------------------------
            FastReport.ReportPage pageMain = base.BuildReport(report, exportToExcel);
            //-------------------------------------------------------
            FastReport.DataBand bndDataCharts = new FastReport.DataBand();
            bndDataCharts.Name = "dataCharts";
            bndDataCharts.CanGrow = true;
            bndDataCharts.CanShrink = true;
            bndDataCharts.BeforeLayout += BandBeforeLayoutEvent;
            // Bound to the chart list, the band repeats once per item.
            bndDataCharts.DataSource = report.GetDataSource(dataSource);
            pageMain.Bands.Add(bndDataCharts);
            //---------------------------------------------------
            FastReport.TextObject textChartTitle = new FastReport.TextObject();
            textChartTitle.Name = "textChartTitle";
            textChartTitle.CanGrow = true;
            textChartTitle.CanShrink = true;
            textChartTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textChartTitle.Left = 0 * Units.Centimeters;
            textChartTitle.Top = 0.25f * Units.Centimeters;
            textChartTitle.Width = bndDataCharts.Width;
            textChartTitle.Height = 0.54f * Units.Centimeters;
            textChartTitle.VertAlign = VertAlign.Center;
            textChartTitle.Font = new Font("Tahoma", 11, FontStyle.Bold);
            // Square brackets make this a report expression, evaluated for each row to print the
            // current item's Title.
            textChartTitle.Text = String.Format("[{0}.Title]", dataSource);
            bndDataCharts.Objects.Add(textChartTitle);
            //---------------------------------------------------
            bndDataCharts.Height = bndDataCharts.CalcHeight();
            //---------------------------------------------------
            FastReport.PictureObject pictureChartImage = new FastReport.PictureObject();
            pictureChartImage.Name = "pictureChartImage";
            pictureChartImage.CanGrow = true;
            pictureChartImage.CanShrink = true;
            pictureChartImage.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureChartImage.Left = 0 * Units.Centimeters;
            // The picture starts right below the title, at the band height measured after the
            // title was added; its zero size is replaced in AfterData and CanGrow lets the band
            // follow.
            pictureChartImage.Top = bndDataCharts.Height;
            pictureChartImage.Width = 0 * Units.Centimeters;
            pictureChartImage.Height = 0 * Units.Centimeters;
            // Binds the picture to the Image property of the current row.
            pictureChartImage.DataColumn = String.Format("{0}.Image", dataSource);
            pictureChartImage.AfterData += PictureChartImageAfterDataEvent;
            bndDataCharts.Objects.Add(pictureChartImage);
            bndDataCharts.Height = bndDataCharts.CalcHeight();
            //---------------------------------------------------
            return pageMain;
        }
        //---------------------------------------------------------
        public ReportCharts()
            : base(true, true, 4, 3.91f * Units.Centimeters)
        {
        }
        //---------------------------------------------------------
        public void Import(string headerTitle, string deviceName, string serialNumber,
            string fileName, string globalDescription, List<ReportChartDataObject> chartDataObjects)
        {
            // Call before any output method. The four rows match the four info rows set by the
            // constructor. A row gets its localized label only when its value is non-null, so a
            // missing value leaves the whole row blank instead of a label with nothing beside it.
            this.headerTitle = headerTitle;
            infoTable[0, 0] = (deviceName == null ? null : StrLocal.FixReportsCommonDeviceName);
            infoTable[0, 1] = deviceName;
            infoTable[1, 0] = (serialNumber == null ? null : StrLocal.FixReportsCommonSerialNumber);
            infoTable[1, 1] = serialNumber;
            infoTable[2, 0] = (fileName == null ? null : StrLocal.FixReportsCommonFileName);
            infoTable[2, 1] = fileName;
            infoTable[3, 0] = (globalDescription == null ? null : StrLocal.FixReportsChartDescription);
            infoTable[3, 1] = globalDescription;
            this.chartDataObjects = chartDataObjects;
        }
        //---------------------------------------------------------
    }
    //-------------------------------------------------------------   
}
