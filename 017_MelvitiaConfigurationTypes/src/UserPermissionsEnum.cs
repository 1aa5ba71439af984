using System;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Rights of a device user; each value holds the bits of the rights below it, so the highest
    /// value whose bits are all set is the user's permission.
    /// </summary>
    [Flags]
    public enum UserPermissionsEnum : uint
    {
        recDownload = 0x01,
        memErase = 0x03,
        counterReset = 0x07,
        alarmMute = 0x0F,
        commonConfigure = 0x1F,
        extendedConfigure = 0x3F,
        justConfigure = 0x7F,
        all = 0xFF,
    }
}
