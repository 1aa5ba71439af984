/*
 * Timestamp column whose property name is fixed to "Date" in the constructor and whose header is a
 * localized string.
 */
using Melvitia.Record.RecordDataTypes.Resources;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    public class DateTimeColumn : ColumnDataGrid
    {
        public DateTimeColumn()
        {
            propertyNameColumn = "Date";
        }

        public override string ToString()
        {
            return StrLocal.FixRecDtaTypesModelDateTime;
        }
    }
}
