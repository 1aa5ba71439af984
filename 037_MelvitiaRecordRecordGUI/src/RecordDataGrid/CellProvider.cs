/*
 * Row provider of the record table: turns the table model's rows (object[] in column order) into
 * rows whose cells are named by their column's PropertyNameColumn ("Date", "Column1", ...), the
 * names the grid's column bindings use.
 */
using System.Collections.Generic;
using System.Dynamic;
using Melvitia.Record.RecordDataTypes.DataGridModels;

namespace Melvitia.Record.RecordGUI.RecordDataGrid
{
    public class CellProvider : IItemsProvider<IDictionary<string, object>>
    {
        private readonly List<object[]> rows;
        private readonly Header header;

        public CellProvider(List<object[]> rows, Header header)
        {
            this.rows = rows;
            this.header = header;
        }

        public int FetchCount()
        {
            return rows.Count;
        }

        public IList<IDictionary<string, object>> FetchRange(int startIndex, int count)
        {
            List<IDictionary<string, object>> result = new List<IDictionary<string, object>>(count);
            for (int r = startIndex; r < startIndex + count && r < rows.Count; r++)
            {
                IDictionary<string, object> row = new ExpandoObject();
                for (int c = 0; c < header.Device.Columns.Count && c < rows[r].Length; c++)
                    row[header.Device.Columns[c].PropertyNameColumn] = rows[r][c];
                result.Add(row);
            }
            return result;
        }
    }
}
