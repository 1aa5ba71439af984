/*
 * Lists the four company values that VisionDataModel's Company property can hold.
 */
namespace Melvitia.VisionDataModel
{
    public enum CompanyEnum
    {
        melvitia,
        atal,
        merlin,
        RENNEREL
    }
}
