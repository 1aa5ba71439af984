/*
 * Base of all grid columns, holding a property name string that subclasses such as DateTimeColumn
 * set through the protected field.
 */
namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    public class ColumnDataGrid
    {
        protected string propertyNameColumn;
        public string PropertyNameColumn
        {
            get { return propertyNameColumn; }
            set { propertyNameColumn = value; }
        }

    }
}
