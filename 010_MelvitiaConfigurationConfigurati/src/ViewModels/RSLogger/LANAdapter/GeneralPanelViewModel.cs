/*
 * Shows the device name and firmware version from an XPort flash configuration, and shows each
 * item only if the configuration supports it. LoadDataFrom sets the visibility flags, the name
 * length limit and both values. The view then queries the indexer, which checks the device name
 * and caches the outcome that IsValid reports. StoreDataTo writes the name back. Because
 * isValidDeviceName starts false, IsValid stays false until the indexer has been asked about
 * ValueDeviceName at least once.
 */
using Melvitia.Configuration.Types.XPortFlash;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter
{
    public class GeneralPanelViewModel : BasePanelViewModel, System.ComponentModel.IDataErrorInfo
    {
        private string valueDeviceName;
        private string valueFirmwareVersion;
        private int maxLengthDeviceName;
        private bool isVisibleDeviceName;
        private bool isVisibleFirmwareVersion;
        /// <summary>
        /// Holds the result of the last device name check. Only the indexer writes it, and it
        /// defaults to false.
        /// </summary>
        private bool isValidDeviceName;

        public string ValueDeviceName
        {
            get
            {
                return this.valueDeviceName;
            }
            set
            {
                this.valueDeviceName = value;
                this.OnPropertyChanged("ValueDeviceName");
            }
        }

        public string ValueFirmwareVersion
        {
            get
            {
                return this.valueFirmwareVersion;
            }
            set
            {
                this.valueFirmwareVersion = value;
                this.OnPropertyChanged("ValueFirmwareVersion");
            }
        }

        public int MaxLengthDeviceName
        {
            get
            {
                return this.maxLengthDeviceName;
            }
            set
            {
                this.maxLengthDeviceName = value;
                this.OnPropertyChanged("MaxLengthDeviceName");
            }
        }

        public bool IsVisibleDeviceName
        {
            get
            {
                return this.isVisibleDeviceName;
            }
            set
            {
                this.isVisibleDeviceName = value;
                // IsVisible is derived from both flags, so a change here must also refresh it for
                // bindings.
                this.OnPropertyChanged("IsVisible");
                this.OnPropertyChanged("IsVisibleDeviceName");
            }
        }

        public bool IsVisibleFirmwareVersion
        {
            get
            {
                return this.isVisibleFirmwareVersion;
            }
            set
            {
                this.isVisibleFirmwareVersion = value;
                this.OnPropertyChanged("IsVisible");
                this.OnPropertyChanged("IsVisibleFirmwareVersion");
            }
        }

        public override bool IsVisible
        {
            get
            {
                // The panel shows if either item is supported. If neither is, MainPanelViewModel
                // passes over it when it picks the first panel to select.
                return this.isVisibleDeviceName || this.isVisibleFirmwareVersion;
            }
        }

        public override bool IsValid
        {
            get
            {
                return this.isValidDeviceName;
            }
        }

        public GeneralPanelViewModel()
        {
        }

        public string Error => string.Empty;

        /// <summary>
        /// Bindings call this with a property name, and an empty string means no error. Only
        /// ValueDeviceName is checked. A hidden name always counts as valid, so an unsupported item
        /// cannot make the panel invalid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                if (columnName == "ValueDeviceName")
                {
                    if (this.IsVisibleDeviceName)
                    {
                        result = ValidationHelper.CheckASCIIChars(this.ValueDeviceName);
                        // The flag is true exactly when CheckASCIIChars returned no message.
                        this.isValidDeviceName = string.IsNullOrEmpty(result);
                    }
                    else
                    {
                        this.isValidDeviceName = true;
                    }
                }

                // This is raised on every query, including queries for other columns, so IsValid
                // bindings pick up the flag just cached.
                this.OnPropertyChanged("IsValid");
                return result;
            }
        }

        public override void LoadDataFrom(Melvitia.Configuration.Types.XPortFlash.Configuration config)
        {
            base.LoadDataFrom(config);

            this.IsVisibleDeviceName = config.IsSupported(SetupItemId.DEVICE_TITLE);
            // Example: a reported maximum of 32 gives a limit of 31 characters in the view.
            this.MaxLengthDeviceName = config.GetMaxLength(SetupItemId.DEVICE_TITLE) - 1; //-1 for termination;
            this.ValueDeviceName = config.GetValue(SetupItemId.DEVICE_TITLE);

            this.IsVisibleFirmwareVersion = config.IsSupported(SetupItemId.FIRMWARE_VERSION);
            this.ValueFirmwareVersion = config.GetValue(SetupItemId.FIRMWARE_VERSION);
        }

        public override void StoreDataTo(Melvitia.Configuration.Types.XPortFlash.Configuration config)
        {
            base.StoreDataTo(config);

            // Only the device name is written. The firmware version is loaded for display but this
            // override never writes it back.
            config.SetValue(SetupItemId.DEVICE_TITLE, this.ValueDeviceName);
        }
    }
}
