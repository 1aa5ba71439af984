/*
 * Declares one readable and writable flag, StartCommSNCheckSkipRequested, that each implementer
 * must expose.
 */
namespace Melvitia.CommService.Common.OperationThreads.Multilogger
{
    public interface IMultiloggerStartCommCheckSkip
    {
        bool StartCommSNCheckSkipRequested { get; set; }
    }
}
