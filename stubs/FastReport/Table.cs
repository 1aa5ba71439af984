// Stand-in for the commercial FastReport .NET engine (not served): table objects with manual build,
// with only the members that the project's reports (038, 040) call. Written from those callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace FastReport.Table
{
    public enum TableLayout { AcrossThenDown, DownThenAcross, Wrapped, HorizontalFilled, SplitChildToPages }

    public class TableColumn : ReportComponentBase
    {
        public float MinWidth { get; set; }
        public float MaxWidth { get; set; } = 5000;
        public bool AutoSize { get; set; }
        public TableColumn() { Width = 64; }
    }

    public class TableRow : ReportComponentBase
    {
        public ObjectCollection<TableCell> Cells { get; private set; }
        public float MinHeight { get; set; }
        public float MaxHeight { get; set; } = 1000;
        public bool AutoSize { get; set; }

        public TableRow() { Height = 18.9f; Cells = new ObjectCollection<TableCell>(this); }

        public override IEnumerable<Base> ChildObjects { get { return Cells; } }
        public override void AddChild(Base child) { Cells.Add((TableCell)child); }
    }

    public class TableCell : TextObject
    {
        private readonly List<Base> children = new List<Base>();

        public int RowSpan { get; set; } = 1;
        public int ColSpan { get; set; } = 1;
        /// <summary>Name of a script handler run after data; this stand-in runs no scripts.</summary>
        public string AfterDataEvent { get; set; }
        /// <summary>Column (X) and row (Y) of the cell in the printed table.</summary>
        [Browsable(false)]
        public Point Address { get; internal set; }

        [Browsable(false)]
        public override float Width
        {
            get
            {
                TableObject table = Parent?.Parent as TableObject;
                int x = Parent is TableRow ? ((TableRow)Parent).Cells.IndexOf(this) : -1;
                return (table != null && x >= 0 && x < table.Columns.Count) ? table.Columns[x].Width : base.Width;
            }
            set { base.Width = value; }
        }

        public override IEnumerable<Base> ChildObjects { get { return children; } }
        public override void AddChild(Base child) { child.Parent = this; children.Add(child); }

        internal TableCell CloneForPrint()
        {
            TableCell c = new TableCell();
            CopyTo(c);
            c.RowSpan = RowSpan; c.ColSpan = ColSpan; c.AfterDataEvent = AfterDataEvent;
            // each printed cell has its own copies of its shapes, which its AfterData handlers may change
            foreach (Base child in children)
            {
                ReportComponentBase copy = (ReportComponentBase)Activator.CreateInstance(child.GetType());
                ((ReportComponentBase)child).CopyTo(copy);
                c.AddChild(copy);
            }
            return c;
        }
    }

    /// <summary>A table. With a ManualBuild handler the handler prints template rows through PrintRow/PrintColumns.</summary>
    public class TableObject : ReportComponentBase
    {
        private int printRow;
        internal List<List<TableCell>> Result;
        internal List<TableRow> ResultRows;

        public ObjectCollection<TableColumn> Columns { get; private set; }
        public ObjectCollection<TableRow> Rows { get; private set; }
        public int FixedColumns { get; set; }
        public int FixedRows { get; set; }
        public TableLayout Layout { get; set; }
        public float WrappedGap { get; set; }
        public bool RepeatHeaders { get; set; } = true;

        public event EventHandler ManualBuild;

        public TableObject()
        {
            Columns = new ObjectCollection<TableColumn>(this);
            Rows = new ObjectCollection<TableRow>(this);
        }

        [Browsable(false)]
        public int ColumnCount
        {
            get { return Columns.Count; }
            set
            {
                while (Columns.Count < value) Columns.Add(new TableColumn());
                while (Columns.Count > value) Columns.RemoveAt(Columns.Count - 1);
                foreach (TableRow row in Rows) FitCells(row);
            }
        }

        [Browsable(false)]
        public int RowCount
        {
            get { return Rows.Count; }
            set
            {
                while (Rows.Count < value) { TableRow row = new TableRow(); FitCells(row); Rows.Add(row); }
                while (Rows.Count > value) Rows.RemoveAt(Rows.Count - 1);
            }
        }

        private void FitCells(TableRow row)
        {
            while (row.Cells.Count < Columns.Count) row.Cells.Add(new TableCell());
            while (row.Cells.Count > Columns.Count) row.Cells.RemoveAt(row.Cells.Count - 1);
        }

        [Browsable(false)]
        public override float Width
        {
            get { float w = 0; foreach (TableColumn c in Columns) w += c.Width; return w; }
            set { }
        }

        [Browsable(false)]
        public override float Height
        {
            get { float h = 0; foreach (TableRow r in Rows) h += r.Height; return h; }
            set { }
        }

        public override IEnumerable<Base> ChildObjects
        {
            get { List<Base> list = new List<Base>(Columns); list.AddRange(Rows); return list; }
        }

        public override void AddChild(Base child)
        {
            if (child is TableColumn) Columns.Add((TableColumn)child); else Rows.Add((TableRow)child);
        }

        /// <summary>Chooses the template row that the next PrintColumns prints.</summary>
        public void PrintRow(int index) { printRow = index; }

        /// <summary>Prints the chosen template row with its cells filled from the current data rows.</summary>
        public void PrintColumns()
        {
            TableRow template = Rows[printRow];
            List<TableCell> cells = new List<TableCell>();
            for (int x = 0; x < template.Cells.Count; x++)
            {
                TableCell cell = template.Cells[x].CloneForPrint();
                cell.Parent = template;
                cell.Address = new Point(x, Result.Count);
                Report.FillText(cell);
                cell.OnAfterData();
                cells.Add(cell);
            }
            Result.Add(cells);
            ResultRows.Add(template);
        }

        /// <summary>Prints the table into Result: by the ManualBuild handler, or every template row once.</summary>
        internal void Build()
        {
            Result = new List<List<TableCell>>();
            ResultRows = new List<TableRow>();
            if (ManualBuild != null)
                ManualBuild(this, EventArgs.Empty);
            else
                for (int i = 0; i < Rows.Count; i++) { PrintRow(i); PrintColumns(); }
        }
    }
}
