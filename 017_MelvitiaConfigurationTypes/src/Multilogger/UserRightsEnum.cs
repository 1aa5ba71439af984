using System;

namespace Melvitia.Configuration.Types.Multilogger
{

    /// <summary>
    /// Rights combine by bitwise OR. For example, confWrite | memErase is 3.
    /// </summary>
    [Flags]
    public enum UserRightsEnum : int
    {
        /// <summary>
        /// No rights at all.
        /// </summary>
        none = 0,

        /// <summary>
        /// Right to write configuration on the device.
        /// </summary>
        confWrite = 1,

        /// <summary>
        /// Right to erase data from the device
        /// </summary>
        memErase = 2,
    }

}
