/*
 * Defines two API code values: SWApi and UnknownKind.
 */
namespace Melvitia.VisionCommon
{
    public enum OldCommApiCodeEnum
    {
        SWApi,
        UnknownKind
    }
}
