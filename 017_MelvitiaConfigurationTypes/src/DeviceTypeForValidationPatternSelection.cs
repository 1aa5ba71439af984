namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Present device types that can be used against validation patterns.
    /// </summary>
    public enum DeviceTypeForValidationPatternSelection
    {
        /// <summary>
        /// Describes multilogger device type.
        /// </summary>
        multilogger,

        /// <summary>
        /// Describes rslogger device type.
        /// </summary>
        rslogger,

        /// <summary>
        /// Describes usblogger device type.
        /// </summary>
        usblogger,

        /// <summary>
        /// Describes commeter device type.
        /// </summary>
        commeter,

        /// <summary>
        /// Describes msunit device type.
        /// </summary>
        msunit,
    }
}
