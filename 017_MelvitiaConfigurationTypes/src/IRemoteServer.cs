namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// A server the device sends to (SMTP, SOAP).
    /// </summary>
    public interface IRemoteServer
    {
        bool Enabled { get; set; }

        uint Port { get; set; }

        string Server { get; set; }
    }
}
