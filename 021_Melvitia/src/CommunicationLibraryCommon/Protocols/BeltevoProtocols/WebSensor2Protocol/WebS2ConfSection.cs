/*
 * Names the sections of WebSensor2 configuration memory as single-bit flags, 0x01 to 0x80, so any
 * set of them fits in one byte.
 */
using System;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.WebSensor2Protocol
{
    /// <summary>
    /// Sections of WebSensor2 configuration memory
    /// </summary>
    [Flags]
    public enum WebS2ConfSection
    {
        Factory = 0x01,

        CalibAdmin = 0x02,

        DevGlobal = 0x04,

        Lan = 0x08,

        Channels = 0x10,

        Security = 0x20,

        CommProtocols = 0x40,

        Reserve = 0x80
    }
}
