/*
 * Cell holding a timestamp, shown with DateTime.ToString and so formatted by the current culture.
 */
using System;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    public class DateTimeCell : Cell
    {
        public DateTime DateTime { get; set; }

        public DateTimeCell(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public override string ToString()
        {
            return DateTime.ToString();
        }
    }
}
