namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Numeric Ids for UserRightsItem. Their values match the UserRightsEnum flags.
    /// </summary>
    public static class UserRightsIdentities
    {
        #region Constants

        public const int DEVICE_CONFIGURATION_WRITE = 1;
        public const int DEVICE_MEMORY_ERASE = 2;

        #endregion
    }
}
