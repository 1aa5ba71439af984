/*
 * Builds raw request packets for XPortFlash jobs; parsing is not supported and always throws.
 * BuildPacket accepts only an XPortFlashRequestPacket and fills its RawPacket from a header
 * constant chosen by Job. It puts the area number into a low nibble of the header, and for writes
 * the reset flag as well. It returns Ok whenever it builds a packet and throws on bad input or an
 * unknown job.
 */
using System;
using CommLibCommon = Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;

namespace Melvitia.CommunicationLibrary.Protocols.XportFlashProtocol
{
    public class XPortFlashPacketBuilder:PacketBuilder
    {
        public override PacketBuilderResultEnum ParsePacket(Packet packet)
        {
            throw new InvalidOperationException("Function ParsePacket is not indtended for use with XPortFlash.");
        }

        public override PacketBuilderResultEnum BuildPacket(Packet packet)
        {
            if (packet == null || !(packet is XPortFlashRequestPacket))
            {
                throw new ArgumentException("Illegal value of parameter packet");
            }

            XPortFlashRequestPacket localPacket = packet as XPortFlashRequestPacket;
            switch (localPacket.Job)
            {
                case CommLibCommon.Job.Read:
                    localPacket.RawPacket = new byte[4];
                    // Read packets are just the 4-byte header, with the low four bits of byte 3
                    // replaced by the area number and the high four kept from the mask.
                    Array.Copy(CommLibCommon.Consts.READ_HEADER_MASK, 0, localPacket.RawPacket, 0, 4);

                    //set area (bits <b8,b11>)
                    localPacket.RawPacket[3] = (byte)((((localPacket.RawPacket[3]) & 0xF0) | (byte)(CommLibCommon.AreaHelper.AreaToNumber(localPacket.Area))));


                    break;

                case CommLibCommon.Job.Write:

                    if (localPacket.Data == null)
                    {
                        throw new ArgumentException("Data can not be null");
                    }

                    // Write data must match the area's length exactly; for a length of 16 the
                    // packet is 20 bytes, with the header at 0 to 3 and the data at 4 to 19.
                    if (localPacket.Data.Length != CommLibCommon.Consts.AREA_LENS[localPacket.Area])
                    {
                        throw new ArgumentException("Illegal data length");
                    }

                    localPacket.RawPacket = new byte[4 + CommLibCommon.Consts.AREA_LENS[localPacket.Area]];

                    // Header first, then data. Afterwards the area goes into byte 3 as for reads,
                    // and the low nibble of byte 1 becomes 0 when ResetAfterWriteRequested is set
                    // and 1 otherwise.
                    Array.Copy(CommLibCommon.Consts.WRITE_HEADER_MASK, 0, localPacket.RawPacket, 0, 4);
                    Array.Copy(localPacket.Data, 0, localPacket.RawPacket, 4, CommLibCommon.Consts.AREA_LENS[localPacket.Area]);

                    //set area (bits <b8,b11>)
                    localPacket.RawPacket[3] = (byte)((((localPacket.RawPacket[3]) & 0xF0) | (byte)(CommLibCommon.AreaHelper.AreaToNumber(localPacket.Area))));

                    //set reset required (bits <b12,b15>)
                    localPacket.RawPacket[1] = (byte)((((localPacket.RawPacket[1]) & 0xF0) | ((localPacket.ResetAfterWriteRequested) ? 0x00 : (byte)0x01))); //0x01 = 0000 0001 = 0 is Reset after write

                    break;
                case CommLibCommon.Job.Reset:

                    // Reset packets are 6 bytes: the 4-byte header plus 2 bytes picked from
                    // RESET_DATA by the packet's Version.
                    localPacket.RawPacket = new byte[6];
                    Array.Copy(CommLibCommon.Consts.RESET_HEADER, 0, localPacket.RawPacket, 0, 4);

                    //data contain unique key for reset
                    Array.Copy(CommLibCommon.Consts.RESET_DATA[localPacket.Version], 0, localPacket.RawPacket, 4, 2);

                    break;
                default:
                    throw new NotImplementedException("XPortFlashPacketBuilder.BuildPacket : unknown Job");
            }

            return PacketBuilderResultEnum.Ok;
        }
    }
}
