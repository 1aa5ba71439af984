using System;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols
{
    /// <summary>
    /// Consts common to the Beltevo protocols; base of the consts of each device protocol
    /// </summary>
    public class Consts
    {
        public static readonly Byte[] ADDRESS_ZERO = BeltevoProtoConsts.ADDRESS_ZERO;

        public static readonly Byte[] DATA_EMPTY = new Byte[0];
    }
}
