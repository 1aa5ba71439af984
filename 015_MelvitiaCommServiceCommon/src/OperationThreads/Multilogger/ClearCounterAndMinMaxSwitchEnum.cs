/*
 * Defines two clear choices, with explicit values 0 and 1: counter values or minimum and maximum
 * values.
 */
namespace Melvitia.CommService.Common.OperationThreads.Multilogger
{
    public enum ClearCounterAndMinMaxSwitchEnum
    {
        ClearCounter = 0,
        ClearMinMaxValues = 1,
    }
}
