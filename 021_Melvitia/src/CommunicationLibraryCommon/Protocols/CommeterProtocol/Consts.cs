using System.Collections.Generic;

namespace Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol
{
    /// <summary>
    /// Consts of Commeter protocol
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Total length of request (command code, length byte, command bytes, checksum) by command code
        /// </summary>
        public static readonly Dictionary<byte, int> REQ_CMD_LENS = new Dictionary<byte, int>
        {
            { 0x02, 4 }, // register read: register
            { 0x05, 5 }, // memory read: addrH, addrL
            { 0x06, 6 }, // memory write: addrH, addrL, data
            { 0x07, 3 }, // erase
        };

        /// <summary>
        /// Total length of response (command code, length byte, data, checksum) by command code; 0 = no response
        /// </summary>
        public static readonly Dictionary<byte, int> RESP_CMD_LENS = new Dictionary<byte, int>
        {
            { 0x02, 4 },
            { 0x05, 4 },
            { 0x06, 3 },
            { 0x07, 4 }, // two responses, each with data 0x15
        };
    }
}
