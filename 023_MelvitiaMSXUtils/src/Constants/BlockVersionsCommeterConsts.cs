namespace Melvitia.MSXUtils.Constants
{
    /// <summary>
    /// Commeter block layout version; written into blocks created by MSXEntriesCommeter.
    /// </summary>
    public static class BlockVersionsCommeterConsts
    {
        internal const ushort CONFIGURATION = 1;
        internal const ushort RECORD_DATA = 1;
        internal const ushort DEVICE_INFO = 1;
    }
}
