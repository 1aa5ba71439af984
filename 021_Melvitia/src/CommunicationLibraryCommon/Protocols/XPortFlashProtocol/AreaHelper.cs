using System;

namespace Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol
{
    /// <summary>
    /// Helper for the memory areas
    /// </summary>
    public static class AreaHelper
    {
        /// <summary>
        /// Convert area to number
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public static Int32 AreaToNumber( AreaEnum area )
        {
            // The number is the enum's underlying value, so reordering or renumbering AreaEnum
            // members changes what is returned.
            return (Int32)area;
        }
    }
}
