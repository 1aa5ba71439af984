/*
 * Abstract base of every grid cell, carrying an interrupt flag that starts false.
 */
namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    public abstract class Cell
    {
        public bool Interrupt { get; set; }

        public Cell()
        {
            Interrupt = false;
        }
    }
}
