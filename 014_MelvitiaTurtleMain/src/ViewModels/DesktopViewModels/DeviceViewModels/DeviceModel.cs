using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    /// <summary>
    /// Model for the Device View in the Settings Dialog.
    /// </summary>
    public class DeviceModel : ModelBase
    {
        private string description;
        private bool ethernetEnabled;
        private int? deviceSN;

        /// <summary>
        /// Gets or sets a value indicating whether Ethernet connectivity is enabled or not
        /// </summary>
        public bool EthernetEnabled
        {
            get { return ethernetEnabled; }
            set
            {
                ethernetEnabled = value;
                OnPropertyChanged("EthernetEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the device serial number (SN)
        /// </summary>
        public int? DeviceSN
        {
            get { return deviceSN; }
            set
            {
                deviceSN = value;
                OnPropertyChanged("DeviceSN");
            }
        }

        /// <summary>
        /// Gets or sets the device description, related to the SN of the device.
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Gets the full <see cref="DeviceIdent"/>
        /// </summary>
        public DeviceIdent DeviceIdent { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceModel"/> class.
        /// </summary>
        /// <param name="deviceIdent">The device ident.</param>
        public DeviceModel(DeviceIdent deviceIdent)
        {
            DeviceIdent = deviceIdent;
        }
    }
}
