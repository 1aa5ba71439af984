/*
 * Carries the grid's device and forwards column counting to it, so Device must be set first.
 */
namespace Melvitia.Record.RecordDataTypes.DataGridModels
{
    public class Header
    {
        // Параметры прибора
        public Device Device
        {
            get;
            set;
        }

        public int CountColumns
        {
            get
            {
                return Device.CountColumns;
            } 
        }
    }
}
