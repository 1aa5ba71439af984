/*
 * Defines three named binary input kinds for ULogger configuration.
 */
namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Members take implicit values 0, 1, 2 in the order listed.
    /// </summary>
    public enum BinaryInputTypeEnum
    {
        contact,
        voltage,
        signalWhenClosed,
    };
}
