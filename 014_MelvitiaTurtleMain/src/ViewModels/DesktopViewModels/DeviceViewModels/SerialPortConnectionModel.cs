/*
 * Holds editable serial-port connection settings for binding, and raises a property-change
 * notification only when a value actually changes. The constructor asks a communication service
 * client for the serial ports and takes the first one as the default port. It then fills in fixed
 * defaults: 115200 baud, RS-232, address 1, 8 data bits, one stop bit and no parity. These fields
 * are set directly, so no notifications fire during construction.
 */
using System.IO.Ports;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    public class SerialPortConnectionModel : ModelBase
    {
        string com;
        int baudrate;
        bool rs232;
        byte address;
        int databits;
        StopBits stopBits;
        Parity parity;

        /// <summary>
        /// A new array is built on each read, offering the standard rates from 1200 to 460800.
        /// </summary>
        public int[] Baudrates { get { return new[] { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400, 460800 }; } }

        public string Com
        {
            get { return com; }
            set { if (com != value) { com = value; OnPropertyChanged("Com"); } }
        }

        public int Baudrate
        {
            get { return baudrate; }
            set { if (baudrate != value) { baudrate = value; OnPropertyChanged("Baudrate"); } }
        }

        public bool RS232
        {
            get { return rs232; }
            // RS485 is derived from the same field, so both notifications are raised to keep bound
            // views in step.
            set { if (rs232 != value) { rs232 = value; OnPropertyChanged("RS232"); OnPropertyChanged("RS485"); } }
        }

        public bool RS485
        {
            get { return !rs232; }
        }

        public byte Address
        {
            get { return address; }
            set { if (address != value) { address = value; OnPropertyChanged("Address"); } }
        }

        public int Databits
        {
            get { return databits; }
            set { if (databits != value) { databits = value; OnPropertyChanged("Databits"); } }
        }

        public StopBits StopBits
        {
            get { return stopBits; }
            set { if (stopBits != value) { stopBits = value; OnPropertyChanged("StopBits"); } }
        }

        public Parity Parity
        {
            get { return parity; }
            set { if (parity != value) { parity = value; OnPropertyChanged("Parity"); } }
        }

        public override string ToString()
        {
            return string.Format("{0} comPort {1}, address {2}, baudrate {3}", base.ToString(), Com, Address, Baudrate);
        }

        public SerialPortConnectionModel()
        {
            CommService.Common.CommServiceClient serviceClient = null;
            // On any exception, such as from opening the client or indexing the returned port
            // list, the client is aborted and com keeps its default null. The defaults below are
            // still applied.
            try
            {
                //Get first available Serial Port
                serviceClient = new CommService.Common.CommServiceClient();
                serviceClient.Open();
                com = serviceClient.GetSerialPort()[0];
                serviceClient.Close();
            }
            catch (System.Exception)
            {
                if (serviceClient != null) serviceClient.Abort();
            }

            baudrate = 115200;
            rs232 = true;
            address = 1;
            databits = 8;
            stopBits = StopBits.One;
            parity = Parity.None;
        }
    }
}
