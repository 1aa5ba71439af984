using System.IO;
using System.Linq;
using System.Text;

namespace Melvitia.ReadWriteCsv
{
    /// <summary>
    /// Writes CSV rows to a file: fields separated by commas, a field holding a comma, a quote or a line
    /// break in quotes with its quotes doubled
    /// </summary>
    public class CsvFileWriter : StreamWriter
    {
        public const char Separator = ',';

        public CsvFileWriter(string path)
            : base(path, false, Encoding.UTF8)
        {
        }

        public void WriteRow(CsvRow row)
        {
            WriteLine(string.Join(Separator.ToString(), row.Select(Quote)));
        }

        private static string Quote(string field)
        {
            field = field ?? string.Empty;
            if (field.IndexOfAny(new[] { Separator, '"', '\r', '\n' }) < 0)
            {
                return field;
            }
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
