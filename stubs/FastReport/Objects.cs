// Stand-in for the commercial FastReport .NET engine (not served): report objects, bands and pages,
// with only the members that the project's reports (038, 040) call. Written from those callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport
{
    public enum HorzAlign { Left, Center, Right, Justify }
    public enum VertAlign { Top, Center, Bottom }
    [Flags] public enum BorderLines { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8, All = 15 }
    public enum LineStyle { Solid, Dash, Dot, DashDot, DashDotDot, Double }
    [Flags] public enum PrintOn { None = 0, FirstPage = 1, LastPage = 2, OddPages = 4, EvenPages = 8 }

    /// <summary>The base of every report element: a name, a parent and children.</summary>
    public class Base : IDisposable
    {
        public string Name { get; set; }

        [Browsable(false)]
        public Base Parent { get; internal set; }

        public virtual IEnumerable<Base> ChildObjects { get { return new Base[0]; } }

        /// <summary>Adds a child read back from a saved report.</summary>
        public virtual void AddChild(Base child) { }

        [Browsable(false)]
        public Report Report
        {
            get
            {
                Base b = this;
                while (b != null && !(b is Report)) b = b.Parent;
                return b as Report;
            }
        }

        [Browsable(false)]
        public Base Page
        {
            get
            {
                Base b = this;
                while (b != null && !(b is ReportPage)) b = b.Parent;
                return b;
            }
        }

        public Base FindObject(string name)
        {
            if (Name == name) return this;
            foreach (Base child in ChildObjects)
            {
                Base found = child.FindObject(name);
                if (found != null) return found;
            }
            return null;
        }

        public virtual void Dispose() { }
    }

    /// <summary>A list of report elements that sets their parent.</summary>
    public class ObjectCollection<T> : Collection<T> where T : Base
    {
        private readonly Base owner;
        internal ObjectCollection(Base owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public class BorderLine
    {
        public float Width { get; set; } = 1;
        public LineStyle Style { get; set; }
        public Color Color { get; set; } = Color.Black;
    }

    public class Border
    {
        public BorderLines Lines { get; set; }
        public BorderLine LeftLine { get; } = new BorderLine();
        public BorderLine TopLine { get; } = new BorderLine();
        public BorderLine RightLine { get; } = new BorderLine();
        public BorderLine BottomLine { get; } = new BorderLine();

        public float Width
        {
            get { return LeftLine.Width; }
            set { LeftLine.Width = TopLine.Width = RightLine.Width = BottomLine.Width = value; }
        }

        internal Border Clone()
        {
            Border b = new Border { Lines = Lines };
            foreach (var p in new[] { Tuple.Create(LeftLine, b.LeftLine), Tuple.Create(TopLine, b.TopLine), Tuple.Create(RightLine, b.RightLine), Tuple.Create(BottomLine, b.BottomLine) })
            {
                p.Item2.Width = p.Item1.Width; p.Item2.Style = p.Item1.Style; p.Item2.Color = p.Item1.Color;
            }
            return b;
        }
    }

    /// <summary>An element with a place and size (pixels, 96 dpi) and the events of printing.</summary>
    public class ReportComponentBase : Base
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public virtual float Width { get; set; }
        public virtual float Height { get; set; }
        public AnchorStyles Anchor { get; set; } = AnchorStyles.Left | AnchorStyles.Top;
        public bool CanGrow { get; set; }
        public bool CanShrink { get; set; }
        public PrintOn PrintOn { get; set; } = PrintOn.FirstPage | PrintOn.LastPage | PrintOn.OddPages | PrintOn.EvenPages;
        [Browsable(false)]
        public Border Border { get; private set; } = new Border();
        public Color FillColor { get; set; } = Color.Transparent;

        public event EventHandler BeforePrint;
        public event EventHandler AfterData;

        internal void OnBeforePrint() { BeforePrint?.Invoke(this, EventArgs.Empty); }
        internal void OnAfterData() { AfterData?.Invoke(this, EventArgs.Empty); }

        internal void CopyTo(ReportComponentBase c)
        {
            c.Name = Name; c.Left = Left; c.Top = Top; c.Width = Width; c.Height = Height; c.Anchor = Anchor;
            c.CanGrow = CanGrow; c.CanShrink = CanShrink; c.PrintOn = PrintOn; c.Border = Border.Clone(); c.FillColor = FillColor;
            c.AfterData = AfterData;
        }
    }

    public class TextObject : ReportComponentBase
    {
        public string Text { get; set; } = "";
        public bool AllowExpressions { get; set; } = true;
        public bool WordWrap { get; set; } = true;
        public HorzAlign HorzAlign { get; set; }
        public VertAlign VertAlign { get; set; }
        public Font Font { get; set; } = new Font("Arial", 10);
        public Color TextColor { get; set; } = Color.Black;
        public Padding Padding { get; set; } = new Padding(2, 0, 2, 0);
        /// <summary>The data value that the text's expression gave while the report is prepared.</summary>
        [Browsable(false)]
        public object Value { get; set; }

        internal void CopyTo(TextObject t)
        {
            base.CopyTo(t);
            t.Text = Text; t.AllowExpressions = AllowExpressions; t.WordWrap = WordWrap; t.HorzAlign = HorzAlign;
            t.VertAlign = VertAlign; t.Font = Font; t.TextColor = TextColor; t.Padding = Padding;
        }
    }

    public class PictureObject : ReportComponentBase
    {
        public PictureBoxSizeMode SizeMode { get; set; } = PictureBoxSizeMode.Zoom;
        /// <summary>"Source.Column" whose value gives the image for each data row.</summary>
        public string DataColumn { get; set; }
        [Browsable(false)]
        public Image Image { get; set; }
    }

    public class ShapeObject : ReportComponentBase
    {
    }

    public class BandBase : ReportComponentBase
    {
        public ObjectCollection<ReportComponentBase> Objects { get; private set; }
        public event EventHandler BeforeLayout;

        public BandBase() { Objects = new ObjectCollection<ReportComponentBase>(this); }

        public override IEnumerable<Base> ChildObjects { get { return Objects; } }
        public override void AddChild(Base child) { Objects.Add((ReportComponentBase)child); }

        /// <summary>Objects anchored right follow the band's right edge when its width changes.</summary>
        public override float Width
        {
            get { return base.Width; }
            set
            {
                float delta = value - base.Width;
                base.Width = value;
                if (delta == 0) return;
                foreach (ReportComponentBase c in Objects)
                {
                    bool left = (c.Anchor & AnchorStyles.Left) != 0, right = (c.Anchor & AnchorStyles.Right) != 0;
                    if (left && right) c.Width += delta;
                    else if (right) c.Left += delta;
                }
            }
        }

        public float CalcHeight()
        {
            float height = 0;
            foreach (ReportComponentBase c in Objects)
                height = Math.Max(height, c.Top + c.Height);
            return height;
        }

        internal void OnBeforeLayout() { BeforeLayout?.Invoke(this, EventArgs.Empty); }
        internal void AttachTo(ReportPage page)
        {
            Parent = page;
            base.Width = Utils.Units.Millimeters * (page.PaperWidth - page.LeftMargin - page.RightMargin);
        }
    }

    public class ReportTitleBand : BandBase { }
    public class PageFooterBand : BandBase { }

    public class DataBand : BandBase
    {
        /// <summary>The rows the band prints once each; without one it prints once.</summary>
        [Browsable(false)]
        public Data.DataSourceBase DataSource { get; set; }
        /// <summary>The name of the registered data source that a loaded report's band prints.</summary>
        internal string DataSourceName;
    }

    /// <summary>A page: paper in millimetres, its title, data bands and footer.</summary>
    public class ReportPage : Base
    {
        private ReportTitleBand reportTitle;
        private PageFooterBand pageFooter;

        public float PaperWidth { get; set; } = 210;
        public float PaperHeight { get; set; } = 297;
        public float LeftMargin { get; set; } = 10;
        public float TopMargin { get; set; } = 10;
        public float RightMargin { get; set; } = 10;
        public float BottomMargin { get; set; } = 10;
        /// <summary>Landscape when the paper is wider than high; changing it turns the paper.</summary>
        [Browsable(false)]
        public bool Landscape
        {
            get { return PaperWidth > PaperHeight; }
            set
            {
                if (value == Landscape) return;
                float w = PaperWidth; PaperWidth = PaperHeight; PaperHeight = w;
            }
        }

        public ObjectCollection<BandBase> Bands { get; private set; }

        public ReportPage() { Bands = new PageBands(this); }

        [Browsable(false)]
        public ReportTitleBand ReportTitle
        {
            get { return reportTitle; }
            set { reportTitle = value; value?.AttachTo(this); }
        }

        [Browsable(false)]
        public PageFooterBand PageFooter
        {
            get { return pageFooter; }
            set { pageFooter = value; value?.AttachTo(this); }
        }

        public override IEnumerable<Base> ChildObjects
        {
            get
            {
                List<Base> list = new List<Base>();
                if (reportTitle != null) list.Add(reportTitle);
                list.AddRange(Bands);
                if (pageFooter != null) list.Add(pageFooter);
                return list;
            }
        }

        public override void AddChild(Base child)
        {
            if (child is ReportTitleBand) ReportTitle = (ReportTitleBand)child;
            else if (child is PageFooterBand) PageFooter = (PageFooterBand)child;
            else Bands.Add((BandBase)child);
        }

        private class PageBands : ObjectCollection<BandBase>
        {
            private readonly ReportPage page;
            public PageBands(ReportPage page) : base(page) { this.page = page; }
            protected override void InsertItem(int index, BandBase item)
            {
                base.InsertItem(index, item);
                item.AttachTo(page);
            }
        }
    }
}
