using System.IO;
using System.Linq;
using System.Text;

namespace Melvitia.ReadWriteCsv
{
    /// <summary>
    /// Writes CSV rows to a file: fields separated by the separator (a comma unless given), a field holding
    /// the separator, a quote or a line break in quotes with its quotes doubled
    /// </summary>
    public class CsvFileWriter : StreamWriter
    {
        private readonly string separator;

        public CsvFileWriter(string path, string separator = ",")
            : base(path, false, Encoding.UTF8)
        {
            this.separator = separator;
        }

        public void WriteRow(CsvRow row)
        {
            WriteLine(string.Join(separator, row.Select(Quote)));
        }

        private string Quote(string field)
        {
            field = field ?? string.Empty;
            if (!field.Contains(separator) && field.IndexOfAny(new[] { '"', '\r', '\n' }) < 0)
            {
                return field;
            }
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
