namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Information about line shown on device screen.
    /// </summary>
    public class DeviceScreenLine : OnConfigurationModelBase
    {
        #region L I N E  ................................................................................................

        /// <summary>
        /// Gets or sets the channel Id.
        /// </summary>
        public byte ChannelID
        {
            // Stored as a byte, so channel IDs are limited to 0 to 255.
            get { return byteMembers["ChannelID"]; }
            set { Setter("ChannelID", value); }
        }

        /// <summary>
        /// Gets or sets the Mode.
        /// </summary>
        public ScreenLineMode Mode
        {
            // Stored as a byte; a new instance starts with the ScreenLineMode value 0.
            get { return (ScreenLineMode)byteMembers["Mode"]; }
            set { Setter("Mode", (byte)value); }
        }

        #endregion

     
        #region I N I T I A L I Z A T I O N  ...............................................................................

        /// <summary>
        /// Initializes properties.
        /// </summary>
        private void InitializeMembers()
        {
            // Both keys must exist before ChannelID or Mode is read, or the dictionary lookup
            // throws.
            byteMembers.Add("ChannelID", (byte)0);
            byteMembers.Add("Mode", (byte)0);
        }

        #endregion

        #region C O N S T R U C T O R  ..................................................................................

        /// <summary>
        /// Creates a new instance of the DeviceScreenLine class.
        /// </summary>
        public DeviceScreenLine(Configuration aParentConf) : base(aParentConf)
        {
            InitializeMembers();
        }

        #endregion
    }
    /// <summary>
    /// The device screen has two lines, top and bottom, each created with its own channel and mode
    /// set to 0.
    /// </summary>
    public class DeviceScreen : OnConfigurationModelBase
    {
        #region L I N E ................................................................................................

        /// <summary>
        /// Gets or sets a top line of device.
        /// </summary>
        public DeviceScreenLine LineTop { get; set; }

        /// <summary>
        /// Gets or sets a bottom line of a device.
        /// </summary>
        public DeviceScreenLine LineBottom { get; set; }

        #endregion

        #region I N I T I A L I Z A T I O N  ...............................................................................

        /// <summary>
        /// Initializes properties.
        /// </summary>
        private void InitializeMembers()
        {
            // Both lines are always created, so LineTop and LineBottom are not null after
            // construction unless they are replaced later.
            LineTop = new DeviceScreenLine(parentConfiguration);
            LineBottom = new DeviceScreenLine(parentConfiguration);
        }

        #endregion

        #region C O N S T R U C T O R  ..................................................................................

        /// <summary>
        /// Creates a new instance of the DeviceScreen class.
        /// </summary>
        public DeviceScreen(Configuration aParentConf) : base(aParentConf)
        {
            InitializeMembers();
        }

        #endregion
    }
}
