namespace Melvitia.Record.RecordDataTypes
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
