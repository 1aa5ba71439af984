namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Access protection of a device configuration (PINs, passwords or users).
    /// </summary>
    public interface ISecurity
    {
    }
}
