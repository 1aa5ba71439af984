/*
 * Produces a report made only of images: there is no title, no footer and no info table, because
 * the base is built with those turned off and zero info rows. Import keeps the image list.
 * BuildReport registers it as a data source and adds a data band that prints one picture per item.
 * The AfterData handler shrinks each picture to fit the printable area and centres it
 * horizontally.
 */
using Melvitia.Reports.Common;
using Melvitia.Reports.Resources;
using FastReport;
using FastReport.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Melvitia.Reports.Multilogger
{
    /// <summary>
    /// One list entry holding only the image to print; the report reads it through the Image
    /// property.
    /// </summary>
    public class ReportImageDataObject
    {
        public System.Drawing.Image Image { get; private set; }
        public ReportImageDataObject(System.Drawing.Image image)
        {
            Image = image;
        }
    }
    //-------------------------------------------------------------
    public sealed class ReportImages : ReportBase
    {
        //---------------------------------------------------------
        private List<ReportImageDataObject> imageDataObjects;
        //---------------------------------------------------------
        private void ImageAfterDataEvent(object sender, EventArgs e)
        {
            // Resize Image                    
            if (sender is FastReport.PictureObject)
            {
                // Images that fit the printable area keep their own size. Larger ones are scaled
                // down, keeping the aspect ratio, to fill either the full width or the full
                // height, whichever fits.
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
                            float paperHeight = Units.Millimeters * (page.PaperHeight - page.TopMargin - page.BottomMargin);
                            if (imageWidth > paperWidth || imageHeight > paperHeight)
                            {
                                // differenceWidth is the height the image would have at full
                                // printable width, and differenceHeight the width it would have at
                                // full printable height. E.g. in a 700 by 1000 printable area, a
                                // 1400 by 1000 image gives 500, not over 1000, and is drawn 700 by
                                // 500; a 500 by 2000 image gives 2800, over 1000, and is drawn 250
                                // by 1000.
                                float differenceHeight = paperHeight * (imageWidth / imageHeight);
                                float differenceWidth = paperWidth * (imageHeight / imageWidth);
                                if (differenceWidth > paperHeight)
                                {
                                    pictureObject.Width = differenceHeight;
                                    pictureObject.Height = paperHeight;
                                }
                                else
                                {
                                    pictureObject.Width = paperWidth;
                                    pictureObject.Height = differenceWidth;
                                }
                            }
                            else
                            {
                                // The image's own width and height are used directly as report
                                // units, e.g. a 300 by 200 image stays 300 by 200.
                                pictureObject.Width = imageWidth;
                                pictureObject.Height = imageHeight;
                            }
                            // Centres the picture between the margins, e.g. a 250 wide picture on
                            // 700 printable width gets Left 225.
                            pictureObject.Left = (paperWidth - pictureObject.Width) / 2;
                        }
                    }
                }
            }
        }
        //---------------------------------------------------------
        protected override FastReport.ReportPage BuildReport(FastReport.Report report, bool exportToExcel)
        {
            // The same name is used for the registration, the band binding and the picture's
            // DataColumn.
            string dataSource = "ImageDataObjects";
            report.RegisterData(imageDataObjects, dataSource);
            report.GetDataSource(dataSource).Enabled = true;
            //-------------------------------------------------------
            FastReport.ReportPage pageMain = base.BuildReport(report, exportToExcel);
            //-------------------------------------------------------
            FastReport.DataBand bndDataImages = new FastReport.DataBand();
            bndDataImages.Name = "dataImages";
            bndDataImages.CanGrow = true;
            bndDataImages.CanShrink = true;
            bndDataImages.BeforeLayout += BandBeforeLayoutEvent;
            // Bound to the image list, the band prints once per entry, each holding one picture.
            bndDataImages.DataSource = report.GetDataSource(dataSource);
            pageMain.Bands.Add(bndDataImages);
            //----------
            FastReport.PictureObject pictureImage = new FastReport.PictureObject();
            pictureImage.Name = "pictureImage";
            pictureImage.CanGrow = true;
            pictureImage.CanShrink = true;
            pictureImage.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureImage.Left = 0 * Units.Centimeters;
            pictureImage.Top = bndDataImages.Height;
            // The picture starts with zero size; ImageAfterDataEvent gives it its real size per
            // row and CanGrow lets the band follow.
            pictureImage.Width = 0 * Units.Centimeters;
            pictureImage.Height = 0 * Units.Centimeters;
            pictureImage.DataColumn = String.Format("{0}.Image", dataSource);
            pictureImage.AfterData += ImageAfterDataEvent;
            bndDataImages.Objects.Add(pictureImage);
            bndDataImages.Height = bndDataImages.CalcHeight();
            //-------------------------------------------------------
            return pageMain;
        }
        //---------------------------------------------------------
        public ReportImages()
            : base(false, false, 0, 0 * Units.Centimeters)
        {
        }
        //---------------------------------------------------------
        public void Import(List<ReportImageDataObject> imageDataObjects)
        {
            // Stores the list that BuildReport registers; call it before any output method.
            this.imageDataObjects = imageDataObjects;
        }
    }
    //-------------------------------------------------------------
}
