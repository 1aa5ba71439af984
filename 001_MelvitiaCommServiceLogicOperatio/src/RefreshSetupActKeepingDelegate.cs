/*
 * Signature for handing RefreshSetupActKeeping to helpers; the callers shown stop their work when
 * it returns true.
 */
namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public delegate bool RefreshSetupActKeepingDelegate();
}
