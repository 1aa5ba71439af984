namespace Melvitia.MSXUtils.Constants
{
    /// <summary>
    /// Common block layout versions shared by all device families.
    /// </summary>
    public static class BlockVersionsCommonConsts
    {

        internal const ushort PC_INFO = 1;
        public const ushort RECORD_INFO = 1;
    }
}
