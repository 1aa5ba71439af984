using System;

namespace Melvitia.Configuration.Types.XPortFlash
{
    /// <summary>
    /// Exception with a fixed message and no inner exception or details.
    /// </summary>
    public class UnsupportedFirmwareException : System.Exception
    {
        public UnsupportedFirmwareException() : base("Unsupported Firmware Exception") { }
    }
}
