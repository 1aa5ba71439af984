// Stand-in for the commercial FastReport .NET engine (not served): the preview window and printing of a
// prepared report, both drawn from the laid-out pages through GDI+.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace FastReport
{
    /// <summary>A window that shows the prepared pages one below the other, with the buttons that the environment settings allow.</summary>
    internal class Preview : Form
    {
        private readonly List<Bitmap> bitmaps = new List<Bitmap>();

        public Preview(Report report)
        {
            Text = report.Pages.FirstOrDefault()?.Name ?? "Preview";
            Size = new Size(900, 1000);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.Gray };
            foreach (Engine.PreparedPage page in report.PreparedPages)
            {
                Bitmap bitmap = Render(page);
                bitmaps.Add(bitmap);
                panel.Controls.Add(new PictureBox { Image = bitmap, SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(10) });
            }
            Controls.Add(panel);
            PreviewButtons buttons = new EnvironmentSettings().PreviewSettings.Buttons;
            ToolStrip tools = new ToolStrip { Dock = DockStyle.Top };
            if ((buttons & PreviewButtons.Print) != 0) tools.Items.Add(new ToolStripButton("Print", null, (s, e) => Print(report)));
            if ((buttons & PreviewButtons.Close) != 0) tools.Items.Add(new ToolStripButton("Close", null, (s, e) => Close()));
            Controls.Add(tools);
        }

        internal static Bitmap Render(Engine.PreparedPage page)
        {
            Bitmap bitmap = new Bitmap((int)Math.Ceiling(page.Width), (int)Math.Ceiling(page.Height));
            bitmap.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.PageUnit = GraphicsUnit.Pixel;
                g.Clear(Color.White);
                PageDrawer.Draw(page, new GdiCanvas(g));
            }
            return bitmap;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) foreach (Bitmap b in bitmaps) b.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Prints the prepared pages with the report's print settings, asking first when they say so.</summary>
        internal static void Print(Report report)
        {
            PrintSettings settings = report.PrintSettings;
            List<Engine.PreparedPage> pages = report.PreparedPages
                .Where((p, i) => settings.PrintPages == PrintPages.All || ((i + 1) % 2 == 1) == (settings.PrintPages == PrintPages.Odd)).ToList();
            if (settings.Reverse) pages.Reverse();
            using (PrintDocument document = new PrintDocument())
            {
                if (!string.IsNullOrEmpty(settings.Printer)) document.PrinterSettings.PrinterName = settings.Printer;
                document.PrinterSettings.Copies = (short)settings.Copies;
                document.PrinterSettings.Collate = settings.Collate;
                document.PrinterSettings.PrintToFile = settings.PrintToFile;
                document.PrinterSettings.Duplex = settings.Duplex;
                if (settings.ShowDialog)
                    using (PrintDialog dialog = new PrintDialog { Document = document })
                        if (dialog.ShowDialog() != DialogResult.OK) return;
                int next = 0;
                document.PrintPage += (s, e) =>
                {
                    e.Graphics.PageUnit = GraphicsUnit.Inch;
                    e.Graphics.ScaleTransform(1f / 96, 1f / 96);
                    PageDrawer.Draw(pages[next++], new GdiCanvas(e.Graphics));
                    e.HasMorePages = next < pages.Count;
                };
                if (pages.Count > 0) document.Print();
            }
        }
    }
}
