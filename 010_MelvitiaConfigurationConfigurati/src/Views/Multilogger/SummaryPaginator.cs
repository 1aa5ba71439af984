using System;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger
{
    public class SummaryPaginator : DocumentPaginator
    {
        private const double XMargin = 96;
        private const double YMargin = 96;
        private const double ScaleFactor = 0.5;

        private FrameworkElement element;
        private Size pageSize;

        public string Header { get; set; }

        private RenderTargetBitmap PngBitmap(System.Windows.Media.Visual visual, int width, int height)
        {
            // Renders at 96 DPI, so width and height are in device-independent pixels.
            var renderbitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
            renderbitmap.Render(visual);
            return renderbitmap;
        }

        public SummaryPaginator(FrameworkElement aElement)
        {
            element = aElement;
        }

        private DrawingVisual GetHeader(int pageNumber)
        {
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                // pageNumber is zero-based, so the caption shows it plus one.
                var txt = new FormattedText("Page " + (pageNumber + 1) + Environment.NewLine + Header, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 8, System.Windows.Media.Brushes.Black);

                dc.DrawText(txt, new Point(10, 10));
            }
            return visual;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // Shifts the element up by one page height per page; the slice is drawn 40 down on the
            // page so it clears the header text.
            element.RenderTransform = new TranslateTransform(0, -PageSize.Height * pageNumber);

            try
            {
                var rect = new Rect(new Point(0, PageSize.Height * pageNumber), new Size(PageSize.Width, PageSize.Height));
                element.Clip = new RectangleGeometry(rect);
                var size = new Size(element.ActualWidth, element.ActualHeight);
                element.Measure(size);
                element.Arrange(new Rect(new Point(0, 0), size));

                RenderTargetBitmap bmp = PngBitmap(element, (int)rect.Width, (int)rect.Height);

                var drawingVisual = new DrawingVisual();
                var dc = drawingVisual.RenderOpen();
                dc.DrawImage(bmp, new Rect(0, 40, rect.Width, rect.Height));
                dc.Close();

                var headerVisual = GetHeader(pageNumber);

                return new DocumentPage(new ContainerVisual() { Children = { headerVisual, drawingVisual } });
            }
            finally
            {
                // Transform and clip are reset even when rendering throws, so the on-screen view
                // is not left shifted or clipped.
                element.RenderTransform = null;
                element.Clip = null;
            }
        }

        public override bool IsPageCountValid
        {
            get { return true; }
        }

        public override int PageCount
        {
            get 
            {
                    // Rounds up so a partial last slice still gets a page; e.g. a 2000-high
                    // element with 960-high pages gives 3 pages. A zero page height makes this
                    // divide by zero.
                    return (int)Math.Ceiling(element.ActualHeight / PageSize.Height);

            }
        }


        public override Size PageSize
        {
            get { return pageSize; }
            set 
            {
                pageSize = value;
                // The setter stores the assigned size minus the margins, so reading PageSize back
                // returns the printable area, not the value assigned; e.g. 816x1056 becomes
                // 720x960.
                pageSize.Width -= XMargin;
                pageSize.Height -= YMargin;
            }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return null;  }
        }
    }
}
