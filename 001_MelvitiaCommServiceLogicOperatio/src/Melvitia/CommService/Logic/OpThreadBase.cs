/*
 * Base of the operation threads. Operations creates one per operation, hands it its request data
 * and starts it; Body talks to the device through Commands and ends the operation with
 * SetOpSuccDone or SetOpFailed. The methods that return bool return true when the operation is to
 * stop: it failed (and the error is already set) or it was terminated (canceled by its clients).
 */
using System;
using System.Threading;

using Melvitia.CommService.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.Threading;

namespace Melvitia.CommService.Logic
{
    public abstract class OpThreadBase : ThreadWrapper
    {
        protected readonly CmdsTable cmdsTable;
        protected OpRequestData requestData;
        internal Operations.Operation operation;

        protected OpThreadBase(uint operationId, CmdsTable cmdsTable, DeviceIdent device)
        {
            if (cmdsTable == null)
                throw new ArgumentNullException("cmdsTable");
            if (device == null)
                throw new ArgumentNullException("device");

            OperationId = operationId;
            this.cmdsTable = cmdsTable;
            DeviceIdent = device;
            IsBackground = true;
        }

        public uint OperationId { get; private set; }

        public DeviceIdent DeviceIdent { get; private set; }

        #region What the operation threads declare
        protected abstract void Body();

        protected abstract string GetThreadName();

        /// <summary>
        /// The request data type the operation needs; null takes any
        /// </summary>
        protected virtual Type GetOpRequestDataType() { return null; }

        protected virtual bool CanOpRequestDataBeNull() { return false; }

        /// <summary>
        /// Whether the communication is started (StartComm) before Body
        /// </summary>
        protected virtual bool IsAutoStartCommNeeded() { return true; }

        /// <summary>
        /// Starts the communication with the device; a device family with nothing to start returns
        /// false at once.
        /// </summary>
        protected virtual bool StartComm(bool checkSetupActIsRegular = true) { return false; }
        #endregion

        /// <summary>
        /// Checks the request data against what the operation declares and keeps it.
        /// </summary>
        internal void SetRequestData(OpRequestData requestData)
        {
            if (requestData == null)
            {
                if (!CanOpRequestDataBeNull())
                    throw new ArgumentNullException("requestData", string.Format("Operation {0} needs request data.", GetThreadName()));
            }
            else
            {
                Type type = GetOpRequestDataType();
                if (type != null && !type.IsInstanceOfType(requestData))
                    throw new ArgumentException(string.Format("Operation {0} needs request data of type {1}, got {2}.", GetThreadName(), type.Name, requestData.GetType().Name), "requestData");
                requestData.Verify();
            }
            this.requestData = requestData;
        }

        protected override void Execute()
        {
            Thread.CurrentThread.Name = string.Format("{0} (operation {1})", GetThreadName(), OperationId);
            try
            {
                if (IsAutoStartCommNeeded() && StartComm(false))
                    return;
                if (Terminated)
                    return;
                Body();
            }
            catch (Exception ex)
            {
                OperationLog.Append(LogTypeEnum.Error, string.Format("{0} (operation {1}) failed: {2}", GetThreadName(), OperationId, new ExcExplorer(ex).FullDebug));
                SetOpFailed(ex);
            }
            finally
            {
                Operations.Instance.OpThreadEnded(operation, Terminated);
            }
        }

        public bool GetTerminated()
        {
            return Terminated;
        }

        #region Commands
        /// <summary>
        /// Hands the command to the manager thread and waits until it is done; true when the
        /// operation was terminated meanwhile.
        /// </summary>
        protected bool WaitUntilCmdDone(Command cmd)
        {
            cmdsTable.Add(cmd);
            while (!cmd.DoneWaitHandle.WaitOne(50))
            {
                if (Terminated)
                    return true;
            }
            return Terminated;
        }
        #endregion

        #region Operation state
        protected void SetOpSuccDone()
        {
            SetOpSuccDone(null);
        }

        protected void SetOpSuccDone(OpResponseData responseData)
        {
            Operations.Instance.SetOpSuccDone(operation, responseData);
        }

        /// <summary>
        /// Records the error of the operation; with setOpToDone false the operation stays running
        /// (it may still clean up) until SetOpToDoneIfOpInFailedState or the end of the thread.
        /// </summary>
        protected void SetOpFailed(Exception exception, bool setOpToDone = true)
        {
            Operations.Instance.SetOpFailed(operation, exception, setOpToDone);
        }

        protected void SetFailedOpToDone()
        {
            Operations.Instance.SetFailedOpToDone(operation);
        }

        protected void SetOpToDoneIfOpInFailedState(out bool opWasInFailedState)
        {
            opWasInFailedState = Operations.Instance.SetOpToDoneIfOpInFailedState(operation);
        }

        /// <summary>
        /// Progress of the operation from 0 to 1; true when the operation was terminated.
        /// </summary>
        protected bool SetOpProgressRatio(double ratio)
        {
            Operations.Instance.SetOpProgressRatio(operation, ratio);
            return Terminated;
        }

        protected void CancelAllOpClients()
        {
            Operations.Instance.CancelAllOpClients(operation);
        }

        /// <summary>
        /// Whether a chained successor operation took this one over; true when terminated.
        /// </summary>
        protected bool IsOpUndertakenBySuccessorOp(out bool undertaken)
        {
            undertaken = Operations.Instance.IsOpUndertakenBySuccessorOp(operation);
            return Terminated;
        }
        #endregion
    }
}
