/*
 * Declares no members; a variable of this type defaults to 0.
 */
namespace CalleLia.Enums
{
    public enum DeviceRightsEnum
    {
    }
}
