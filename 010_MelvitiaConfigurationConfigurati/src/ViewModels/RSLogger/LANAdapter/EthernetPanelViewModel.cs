namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter
{
    /// <summary>
    /// Ethernet panel: the address the device was really found at. No file names the adapter's own
    /// address settings for it, so it has none to show.
    /// </summary>
    public class EthernetPanelViewModel : BasePanelViewModel
    {
        private string realDeviceIP;

        public string RealDeviceIP
        {
            get { return realDeviceIP; }
            set
            {
                realDeviceIP = value;
                OnPropertyChanged("RealDeviceIP");
            }
        }

        public override bool IsVisible
        {
            get { return false; }
        }

        public override bool IsValid
        {
            get { return true; }
        }
    }
}
