// Stand-in for the commercial FastReport .NET engine (not served): draws laid-out pages, once for every
// output (PDF through PDFsharp, screen and printer through GDI+), so that all show the same content.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FastReport
{
    internal interface ICanvas
    {
        void Fill(RectangleF rect, Color color);
        void Line(PointF from, PointF to, BorderLine line);
        void Text(string text, Font font, Color color, RectangleF lineRect, HorzAlign align);
        void Picture(Image image, RectangleF rect);
        void Clip(RectangleF? rect);
    }

    internal static class PageDrawer
    {
        public static void Draw(Engine.PreparedPage page, ICanvas canvas)
        {
            foreach (Engine.PreparedObject o in page.Objects)
            {
                RectangleF r = o.Bounds;
                // Only a solid fill color is painted. FastReport objects can also carry gradient,
                // hatch or glass fills, and this stub has no way to draw them.
                if (o.FillColor.A > 0) canvas.Fill(r, o.FillColor);
                if (o.Image != null) canvas.Picture(o.Image, PictureRect(o.Image, r, o.SizeMode));
                if (o.Font != null && o.Lines.Count > 0)
                {
                    float lineHeight = Engine.LineHeight(o.Font);
                    float inner = r.Height - o.Padding.Vertical, total = o.Lines.Count * lineHeight;
                    canvas.Clip(r);
                    float y = r.Top + o.Padding.Top + (o.VertAlign == VertAlign.Center ? (inner - total) / 2 : o.VertAlign == VertAlign.Bottom ? inner - total : 0);
                    foreach (string line in o.Lines)
                    {
                        canvas.Text(line, o.Font, o.TextColor, new RectangleF(r.Left + o.Padding.Left, y, r.Width - o.Padding.Horizontal, lineHeight), o.HorzAlign);
                        y += lineHeight;
                    }
                    canvas.Clip(null);
                }
                // Every shape is outlined as a plain rectangle with all four border lines,
                // whatever shape kind FastReport would draw (ellipse, rounded rectangle, triangle,
                // diamond). No border shadow is drawn either.
                BorderLines lines = o.IsShape ? BorderLines.All : o.Border.Lines;
                if ((lines & BorderLines.Left) != 0) canvas.Line(new PointF(r.Left, r.Top), new PointF(r.Left, r.Bottom), o.Border.LeftLine);
                if ((lines & BorderLines.Top) != 0) canvas.Line(new PointF(r.Left, r.Top), new PointF(r.Right, r.Top), o.Border.TopLine);
                if ((lines & BorderLines.Right) != 0) canvas.Line(new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom), o.Border.RightLine);
                if ((lines & BorderLines.Bottom) != 0) canvas.Line(new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom), o.Border.BottomLine);
            }
        }

        private static RectangleF PictureRect(Image image, RectangleF r, PictureBoxSizeMode mode)
        {
            switch (mode)
            {
                case PictureBoxSizeMode.StretchImage:
                    return r;
                case PictureBoxSizeMode.Zoom:
                    float scale = Math.Min(r.Width / image.Width, r.Height / image.Height);
                    return new RectangleF(r.Left + (r.Width - image.Width * scale) / 2, r.Top + (r.Height - image.Height * scale) / 2, image.Width * scale, image.Height * scale);
                case PictureBoxSizeMode.CenterImage:
                    return new RectangleF(r.Left + (r.Width - image.Width) / 2, r.Top + (r.Height - image.Height) / 2, image.Width, image.Height);
                default:
                    return new RectangleF(r.Left, r.Top, image.Width, image.Height);
            }
        }
    }

    /// <summary>Draws on a GDI+ surface whose unit is the report pixel.</summary>
    internal class GdiCanvas : ICanvas
    {
        private readonly Graphics g;
        public GdiCanvas(Graphics g) { this.g = g; }

        public void Fill(RectangleF rect, Color color)
        {
            using (Brush brush = new SolidBrush(color)) g.FillRectangle(brush, rect);
        }

        public void Line(PointF from, PointF to, BorderLine line)
        {
            using (Pen pen = new Pen(line.Color, line.Width))
            {
                // Only Dot and Dash are told apart here. FastReport's DashDot, DashDotDot and
                // Double line styles all come out as solid lines.
                pen.DashStyle = line.Style == LineStyle.Dot ? DashStyle.Dot : line.Style == LineStyle.Dash ? DashStyle.Dash : DashStyle.Solid;
                g.DrawLine(pen, from, to);
            }
        }

        public void Text(string text, Font font, Color color, RectangleF lineRect, HorzAlign align)
        {
            using (Brush brush = new SolidBrush(color))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = align == HorzAlign.Center ? StringAlignment.Center : align == HorzAlign.Right ? StringAlignment.Far : StringAlignment.Near;
                format.FormatFlags |= StringFormatFlags.NoWrap;
                g.DrawString(text, font, brush, lineRect, format);
            }
        }

        public void Picture(Image image, RectangleF rect) { g.DrawImage(image, rect); }

        public void Clip(RectangleF? rect)
        {
            if (rect.HasValue) g.SetClip(rect.Value); else g.ResetClip();
        }
    }
}
