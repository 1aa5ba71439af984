namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Role of the user working with a configuration, from the most rights to the fewest; a role at or
    /// below admin may edit.
    /// </summary>
    public enum UserRoleEnum
    {
        noSecure,
        admin,
        powerUser,
        user2,
        user1,
    }
}
