// Stand-in for the commercial FastReport .NET engine (not served): data sources registered with a report,
// with only the members that the project's reports (038, 040) call. Written from those callers.
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace FastReport.Data
{
    /// <summary>Rows of a DataTable or items of a list, walked one at a time while the report is prepared.</summary>
    public class DataSourceBase : Base
    {
        private readonly List<object> rows = new List<object>();
        private int current;

        public bool Enabled { get; set; }

        internal DataSourceBase(string name, object data)
        {
            Name = name;
            if (data is DataTable)
                foreach (DataRow row in ((DataTable)data).Rows) rows.Add(row);
            else if (data is IEnumerable)
                foreach (object item in (IEnumerable)data) rows.Add(item);
        }

        public int RowCount { get { return rows.Count; } }

        public void Init() { current = 0; }

        public bool HasMoreRows { get { return current < rows.Count; } }

        public void Next() { current++; }

        /// <summary>The value of a column (DataTable) or property (list item) in the current row.</summary>
        public object this[string column]
        {
            get
            {
                if (current >= rows.Count) return null;
                object row = rows[current];
                if (row is DataRow)
                {
                    object value = ((DataRow)row)[column];
                    return value is System.DBNull ? null : value;
                }
                var property = row?.GetType().GetProperty(column);
                return property?.GetValue(row, null);
            }
        }
    }
}
