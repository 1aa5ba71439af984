namespace Melvitia.Types
{
    /// <summary>
    /// The program that wrote a record file; stored as one byte in its record info block.
    /// </summary>
    public enum ProgramID : byte
    {
        Unknown,
        DATALINK,
        Autodownloader
    }
}
