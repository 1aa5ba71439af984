/*
 * Abstract base for a device's LAN adapter settings, kept in the base class's named dictionaries
 * under the key constants below. The constructor adds every key with its default, and the property
 * getters read the dictionaries by index, so each key must be added there first. Validation runs
 * the same per-property check two ways: through the IDataErrorInfo indexer for one bound value,
 * and through Validate, which gathers the errors of all checked properties into ValidationError.
 */
using System.ComponentModel;
using Melvitia.Types;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Ethernet (LAN adapter) settings of a device: address, mask, DHCP and the adapter's firmware.
    /// </summary>
    public abstract class XPort : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
    {
        /// <summary>
        /// The strings are both dictionary keys and the property names that GetValidationError
        /// switches on, so a key must match its property's name.
        /// </summary>
        private const string IP_ADDR = "IPAddr";
        private const string NET_MASK = "NetMask";
        private const string IS_DHCP = "IsDHCP";

        public string IPAddr
        {
            get { return stringMembers[IP_ADDR]; }
            set { Setter(IP_ADDR, value); }
        }

        public string NetMask
        {
            get { return stringMembers[NET_MASK]; }
            set { Setter(NET_MASK, value); }
        }

        public bool IsDHCP
        {
            get { return boolMembers[IS_DHCP]; }
            set { Setter(IS_DHCP, value); }
        }

        /// <summary>
        /// Firmware of the LAN adapter, read from the device.
        /// </summary>
        public FirmwareType Firmware { get; set; }

        public ValidationError ValidationError { get; set; }

        /// <summary>
        /// Returns no object-level error; IDataErrorInfo consumers get errors only per property
        /// through the indexer.
        /// </summary>
        public string Error { get { return null; } }

        public string this[string propertyName]
        {
            get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); }
        }

        /// <summary>
        /// Only the address and the mask are checked; IsDHCP has no rule.
        /// </summary>
        private readonly string[] validatedProperties = new string[] { IP_ADDR, NET_MASK };

        public XPort(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            stringMembers.Add(IP_ADDR, "0.0.0.0");
            stringMembers.Add(NET_MASK, "255.255.255.0");
            boolMembers.Add(IS_DHCP, true);
            ValidationError = new ValidationError();
        }

        public virtual bool Validate()
        {
            // Clearing first leaves only the errors of this run in the list.
            ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        /// <summary>
        /// The validation type is not used here; any property not named below counts as valid and
        /// gets null.
        /// </summary>
        public virtual string GetValidationError(string aProperty, ValidationType aType)
        {
            switch (aProperty)
            {
                case IP_ADDR:
                    return ConfigurationValidation.ValidateIPAddress(IPAddr, "Invalid ip address.");
                case NET_MASK:
                    return ConfigurationValidation.ValidateIPAddress(NetMask, "Invalid net mask.");
            }
            return null;
        }
    }
}
