using System.Collections.Generic;

namespace Melvitia.ReadWriteCsv
{
    /// <summary>
    /// One row of a CSV file: its fields in order
    /// </summary>
    public class CsvRow : List<string>
    {
    }
}
