/*
 * Copies a WPF bitmap into a new GDI+ Bitmap for printing or export. It converts the source to
 * Bgra32 and copies the raw pixels into a locked 32-bit ARGB buffer. Disposing the returned image
 * is left to the caller.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;

using wpf = System.Windows.Media.Imaging;
using gdi = System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows;

namespace Melvitia.Turtle.ControlLibrary
{
    public static class GraphImageConverter
    {
        public static Image ImageWpfToGDI(wpf.BitmapSource source)
        {
            //--- convert image to PixelFormats.Bgra32 format
            wpf.FormatConvertedBitmap conv = new wpf.FormatConvertedBitmap();
            conv.BeginInit();
            conv.Source = source;
            conv.DestinationFormat = PixelFormats.Bgra32;
            conv.EndInit();

            //--- create a GDI+ bitmap
            Bitmap bmp = new Bitmap(conv.PixelWidth, conv.PixelHeight, gdi.PixelFormat.Format32bppArgb);

            //--- draw a WPF bitmap on a GDI+ bitmap
            gdi.BitmapData data = bmp.LockBits(
            new Rectangle(System.Drawing.Point.Empty, bmp.Size),
            gdi.ImageLockMode.WriteOnly,
            gdi.PixelFormat.Format32bppArgb);
            // A raw copy works because WPF Bgra32 and GDI+ Format32bppArgb share the same byte
            // order. Int32Rect.Empty copies the whole image into Height * Stride bytes.
            conv.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            bmp.UnlockBits(data);

            return bmp;
        }
    }
}
