/*
 * Defines the packet shapes for flash traffic: a request records what the builder must encode
 * (job, area, data, version, reset flag), and a response holds the header and any area contents
 * read back.
 */
using System;
using System.Text;
using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;


namespace Melvitia.CommunicationLibrary.Protocols.XportFlashProtocol
{
    /// <summary>
    /// Common base for both flash packet kinds; it adds nothing to Packet.
    /// </summary>
    public abstract class XPortFlashPacket : Packet
    {
        protected XPortFlashPacket()
        {
           
        }
    }

    public class XPortFlashRequestPacket : XPortFlashPacket
    {

        public Job Job { get; set; }
        public AreaEnum Area { get; set; }
        public bool ResetAfterWriteRequested { get; set; }
        public VersionEnum Version { get; set; }
        /// <summary>
        /// Data may be null; ToDebugString then prints NULL instead of hex.
        /// </summary>
        public byte[] Data { get; set; }

        public override string ToDebugString()
        {
            var result = new StringBuilder(base.ToDebugString()).AppendLine();
            result.AppendLine(String.Format("Job: {0}", this.Job));
            result.AppendLine(String.Format("Area: {0}", this.Area));
            result.AppendLine(String.Format("ResetAfterWrite: {0}", this.ResetAfterWriteRequested));
            result.AppendLine(String.Format("Version: {0}", this.Version));
            result.AppendLine(String.Format("Data: {0}", this.Data != null ? BitConverter.ToString(this.Data) : "NULL")).ToString();
                      
          return result.ToString();
        }

    }

    public class XPortFlashResponsePacket : XPortFlashPacket
    {
        /// <summary>
        /// Filled by InternalReceive with the four header bytes in the order received.
        /// </summary>
        public byte[] Header { get; set; }
        /// <summary>
        /// Set only for read replies, to an array of the area's length; on a fresh packet it stays
        /// null for other jobs.
        /// </summary>
        public byte[] Data { get; set; }

        public override string ToDebugString()
        {
            var result = new StringBuilder(base.ToDebugString()).AppendLine();
            result.AppendLine(String.Format("Data: {0}", this.Data != null ? BitConverter.ToString(this.Data) : "NULL")).ToString();
            
            return result.ToString();
        }
    }

    
}
