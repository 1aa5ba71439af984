namespace Melvitia.CommunicationLibrary.Protocols.CommeterProtocol
{
    /// <summary>
    /// The packet basic model
    /// </summary>
    public abstract class CommeterPacket : Packet
    {
        protected CommeterPacket()
        {
        }
    }
}
