namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    /// <summary>
    /// Marks a column that holds no measured values (alarms, interrupts)
    /// </summary>
    public interface ISpecialChannel
    {
    }
}
