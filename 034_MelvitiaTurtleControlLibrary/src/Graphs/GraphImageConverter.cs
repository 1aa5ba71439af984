/*
 * Converts a WPF BitmapSource into a GDI+ Bitmap. The source is first converted to Bgra32, whose
 * byte order matches Format32bppArgb, and its pixels are then copied straight into the locked
 * bitmap memory. The caller receives a new disposable Bitmap.
 */
using System.Diagnostics.Contracts;
using System.Windows.Media.Imaging;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public static class GraphImageConverter
    {

        public static System.Drawing.Image ImageWpfToGDI(BitmapSource source)
        {
            FormatConvertedBitmap formatConvertedBitmap = new FormatConvertedBitmap();
            formatConvertedBitmap.BeginInit();
            formatConvertedBitmap.Source = source;
            formatConvertedBitmap.DestinationFormat = System.Windows.Media.PixelFormats.Bgra32;
            formatConvertedBitmap.EndInit();

            var bitmap = new System.Drawing.Bitmap(formatConvertedBitmap.PixelWidth, formatConvertedBitmap.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size),
                System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Int32Rect.Empty copies the whole image. The buffer size is the target height times
            // the target stride, and the same stride is used as the source row pitch.
            formatConvertedBitmap.CopyPixels(System.Windows.Int32Rect.Empty, bitmapData.Scan0,
                bitmapData.Height * bitmapData.Stride, bitmapData.Stride);
            bitmap.UnlockBits(bitmapData);
            return bitmap;
        }
    }
}
