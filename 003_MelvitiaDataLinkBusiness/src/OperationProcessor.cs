/*
 * Runs one communication-service operation for a device on a worker thread and publishes the
 * outcome through lock-guarded state. Execute starts the operation. If it does not complete at
 * once, Execute polls every 50 ms and copies progress into Progress until the service reports it
 * done or CancelOp is called, then fetches the result. Each path that decides the outcome ends in
 * SignalEnd, which stores Result, raises Finished and sets the caller's wait handle. A waiting
 * thread should read Result, Error, ErrorSource and ResponseData only after the handle is
 * signaled.
 */
using System;
using System.Linq;
using System.Threading;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.ServiceUtils;
using Melvitia.Threading;
using Melvitia.CommService.Common;
using Melvitia.Exceptions;
using System.ServiceModel;

namespace Melvitia.DataLinkBusiness
{
    public class OperationProcessor : ThreadWrapper
    {
        /// <summary>
        /// WcfConfiguration covers failures outside the start, poll and result steps, and
        /// CommServiceInaccesible covers an unreachable endpoint at start. Other is left in place
        /// for every remaining failure.
        /// </summary>
        public enum ErrorSourceEnum
        {
            WcfConfiguration,
            CommServiceInaccesible,
            Other
        }


        //data from constructor:
        private DeviceIdent deviceIdent;
        private OpType opType;
        private OpRequestData requestData;
        /// <summary>
        /// Supplied by the caller; SignalEnd sets it once per run and it is never reset here.
        /// </summary>
        private ManualResetEvent finishedWaitHandle;
        private string tunnelEndpointsInfo;
        //private processed data:
        private object progressLock = new object();
        public double Progress
        {
            get { lock (progressLock) { return progress; } }
            set { lock (progressLock) { progress = value; } }
        }
        private object finishedLocker = new object();
        public bool Finished { get { lock (finishedLocker) { return finished; } } }

        private uint ticket;
        private double progress;
        private bool finished;
        /// <summary>
        /// Processor results
        /// </summary>
        public OperationProcessorResultEnum Result { get; private set; }
        public Exception Error { get; private set; }
        //only when result=Error
        public ErrorSourceEnum ErrorSource { get; private set; }
        private OpResponseData responseData;
        public OpResponseData ResponseData { get { return responseData; } }

        private object cancelOpNeededLocker = new object();
        /// <summary>
        /// Written by CancelOp from another thread and read by the polling loop, so both sides go
        /// through the same lock.
        /// </summary>
        private bool cancelOpNeeded;
        private bool CancelOpNeeded { get { lock (cancelOpNeededLocker) { return cancelOpNeeded; } } }
        public void CancelOp() { lock (cancelOpNeededLocker) { cancelOpNeeded = true; } }

        public OperationProcessor(DeviceIdent deviceIdent, OpType opType, OpRequestData requestData, ManualResetEvent finishedWaitHandle, string tunnelEndpointsInfo)
        {
            this.deviceIdent = deviceIdent;
            this.opType = opType;
            this.requestData = requestData;
            this.finishedWaitHandle = finishedWaitHandle;
            this.tunnelEndpointsInfo = tunnelEndpointsInfo;

            this.ticket = 0;
            this.responseData = null;
            this.finished = false;
            // Result starts as Error and ErrorSource as Other, so a failure path that names no
            // source reports Other.
            this.Result = OperationProcessorResultEnum.Error;
            this.Error = null;
            this.ErrorSource = ErrorSourceEnum.Other;
            this.cancelOpNeeded = false;
        }

        /// <summary>
        /// Result is assigned before the finished flag and the wait handle, so a thread woken by
        /// either sees the final value.
        /// </summary>
        private void SignalEnd(OperationProcessorResultEnum result)
        {
            Result = result;
            lock (finishedLocker) { finished = true; }
            finishedWaitHandle.Set();
        }

        protected override void Execute()
        {
            string logPrefix = string.Format("OperationProcessor for tunnel ({0}): Operation: {1}, DeviceIdentification: {2}",
                tunnelEndpointsInfo, this.opType.ToString(), deviceIdent.ToString());
            try
            {
                Thread.CurrentThread.Name = logPrefix;
                bool done = false;
                using (CommServiceClient commServiceClient = new CommServiceClient())
                {
                    try
                    {
                        // The 30 is passed through unchanged. A true return means the operation
                        // finished synchronously and responseData was already filled through the
                        // out parameter. Otherwise ticket identifies the pending operation for the
                        // later calls.
                        done = commServiceClient.StartOpForMultiClientOps(deviceIdent, opType, requestData, 30, out ticket, out responseData);
                    }
                    #region catches
                    catch (EndpointNotFoundException e)
                    {
                        string message = "{0}: Starting operation failed. Most probably Communication Service is not running or is not accessible:" + Environment.NewLine + "{1}";
                        BusinessLog.Append(LogTypeEnum.Error, string.Format(message, logPrefix, e.Message));
                        BusinessLog.Append(LogTypeEnum.Debug, string.Format(message, logPrefix, new ExcExplorer(e).FullDebug));
                        Error = e;
                        ErrorSource = ErrorSourceEnum.CommServiceInaccesible;
                        SignalEnd(OperationProcessorResultEnum.Error);
                        return;
                    }
                    catch (Exception e)
                    {
                        string message = "{0}: Starting operation failed:" + Environment.NewLine + "{1}";
                        BusinessLog.Append(LogTypeEnum.Debug, string.Format(message, logPrefix, new ExcExplorer(e).FullDebug));
                        Error = e;
                        SignalEnd(OperationProcessorResultEnum.Error);
                        return;
                    }
                    #endregion
                    // An immediate finish returns before the try/finally below, so no CancelOp is
                    // sent for it.
                    if (done)
                    {
                        SignalEnd(OperationProcessorResultEnum.Success);
                        return;
                    }
                    try
                    {
                        try
                        {
                            double newProgress;
                            // CancelOpNeeded is checked before each IsOpDone call. The progress
                            // from the call that reports done is not stored, so Progress keeps the
                            // last in-progress value.
                            while (!CancelOpNeeded && !commServiceClient.IsOpDone(ticket, out newProgress))
                            {
                                Progress = newProgress;
                                Thread.Sleep(50);
                            }
                        }
                        #region catch
                        catch (Exception e)
                        {
                            BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: Checking \"is done\" failed:" + Environment.NewLine + "{1}", logPrefix, new ExcExplorer(e).FullDebug));
                            Error = e;
                            SignalEnd(OperationProcessorResultEnum.Error);
                            return;
                        }
                        #endregion
                        // Needed because the loop also ends on cancellation; without this check a
                        // canceled run would go on to fetch a result.
                        if (CancelOpNeeded)
                        {
                            SignalEnd(OperationProcessorResultEnum.Canceled);
                            return;
                        }
                        try
                        {
                            responseData = commServiceClient.GetOpResult(ticket);
                        }
                        #region catch
                        catch (Exception e)
                        {
                            BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: getting result failed:" + Environment.NewLine + "{1}", logPrefix, new ExcExplorer(e).FullDebug));
                            Error = e;
                            SignalEnd(OperationProcessorResultEnum.Error);
                            return;
                        }
                        #endregion
                        SignalEnd(OperationProcessorResultEnum.Success);
                    }
                    finally
                    {
                        // Runs after success, cancellation and every polling or result failure,
                        // releasing the ticket on the service. A failure here is only logged and
                        // does not change Result.
                        try { commServiceClient.CancelOp(ticket); }
                        #region catch
                        catch (Exception e) { BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: Canceling failed:" + Environment.NewLine + "{1}", logPrefix, new ExcExplorer(e).FullDebug)); }
                        #endregion
                    }
                }
            }
            #region catch
            catch (Exception e)
            {
                // An exception raised after SignalEnd, such as one from disposing the client at
                // the end of the using block, is only logged; the recorded outcome stands.
                if (Finished)
                {
                    BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: Closing client failed:" + Environment.NewLine + "{1}", logPrefix, new ExcExplorer(e).FullDebug));
                    return;
                }
                // Any other failure outside the inner handlers, such as one while creating the
                // client, is reported as a WCF configuration problem.
                string message = "{0}: WCF error. Most probably communication with CommService is not confiugured:" + Environment.NewLine + "{1}";
                BusinessLog.Append(LogTypeEnum.Error, string.Format(message, logPrefix, e.Message));
                BusinessLog.Append(LogTypeEnum.Debug, string.Format(message, logPrefix, new ExcExplorer(e).FullDebug));
                Error = e;
                ErrorSource = ErrorSourceEnum.WcfConfiguration;
                SignalEnd(OperationProcessorResultEnum.Error);
            }
            #endregion
        }
    }

    public enum OperationProcessorResultEnum
    {
        Success,
        Error,
        Canceled
    }
}
