/*
 * Fills the serial port combo box by asking the communication service through a short-lived WCF
 * client. It does this once at construction and again each time the drop-down opens, so the list
 * shows the ports present at that moment.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails.Connections
{
    using System;
    using System.Windows.Controls;
    using CommService.Common;

    /// <summary>
    /// Interaction logic for SerialPortPnl.xaml
    /// </summary>
    public partial class SerialPortPnl 
        : UserControl
    {
        #region Constructor
        public SerialPortPnl()
        {
            this.InitializeComponent();
            // This call comes after InitializeComponent, which assigns the cbxSerialPortNumber
            // field that the call uses.
            this.SetCbxSerialPortNumber();
        }

        #endregion

        #region Private Methods
        private void SetCbxSerialPortNumber()
        {
            // A failure before the ItemsSource assignment is discarded, and the combo box keeps
            // the list it already had.
            CommServiceClient client = null;
            try
            {
                client = new CommServiceClient();

                client.Open();

                this.cbxSerialPortNumber.ItemsSource = client.GetSerialPort();

                client.Close();
            }
            catch (Exception)
            {
                client?.Abort();
            }
        }

        #endregion

        #region Private Methods
        private void cbxSerialPortNumber_DropDownOpened(object sender, EventArgs e) => this.SetCbxSerialPortNumber();

        #endregion

    }
}
