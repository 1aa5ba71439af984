/*
 * The table of the running operations and of their clients. A client's StartOp adds an operation
 * (or joins the same operation already running) and gets a ticket; it asks IsOpDone and GetOpResult
 * by that ticket and drops its place with CancelClient. An operation whose last client is gone
 * (canceled, or silent for longer than its clientTimeoutSec) is terminated and leaves the table.
 *
 * The rules (012 OperationErrorEnum):
 *  - a device family without an operation thread for the operation type: OpNotSupportedByDevice;
 *  - one operation per interface at a time: another operation on the same interface is refused,
 *    unless it is the same operation (same type, device and request data), which the new client
 *    joins; a finished operation still in the table hands its result to the joining client at once;
 *  - a chained successor (OpChainSuccessorRequestData) takes over the finished operation of the
 *    demanded type named by its AncestorTicket on the same device and connection; the ancestor then
 *    belongs to its thread, which ends it, and its clients cannot cancel it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

using Melvitia.CommService.Common;
using Melvitia.CommService.Logic.OperationThreads.DummySearchDevice;
using Melvitia.CommService.Logic.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.Types;

namespace Melvitia.CommService.Logic
{
    public class Operations
    {
        private delegate OpThreadBase CreateOpThreadDelegate(uint opId, CmdsTable cmdsTable, DeviceIdent device);

        /// <summary>
        /// Operations that run on any device, whatever it is
        /// </summary>
        private static readonly Dictionary<OpType, CreateOpThreadDelegate> anyDeviceOpThreads = new Dictionary<OpType, CreateOpThreadDelegate>
        {
            { OpType.AutodetectPing, (id, t, d) => new AutodetectPing(id, t, d) },
        };

        /// <summary>
        /// Operation threads by device family
        /// </summary>
        private static readonly Dictionary<DevType, Dictionary<OpType, CreateOpThreadDelegate>> devOpThreads = new Dictionary<DevType, Dictionary<OpType, CreateOpThreadDelegate>>
        {
            { DevType.Multilogger, new Dictionary<OpType, CreateOpThreadDelegate>
                {
                    { OpType.Ping, (id, t, d) => new PingOpThread(id, t, d) },
                    { OpType.WhoConnected, (id, t, d) => new PingOpThread(id, t, d) },
                    { OpType.ReadCurrentDevStates, (id, t, d) => new ReadCurrentDevStatesOpThread(id, t, d) },
                    { OpType.ReadCurrentMeasuredData, (id, t, d) => new ReadCurrentMeasuredDataOpThread(id, t, d) },
                    { OpType.ReadFromRtc, (id, t, d) => new ReadFromRtcOpThd(id, t, d) },
                    { OpType.WriteToRtc, (id, t, d) => new WriteToRtcOpThd(id, t, d) },
                }
            },
        };

        /// <summary>
        /// Chained operations: the successor type and the type of the ancestor it takes over
        /// </summary>
        private static readonly Dictionary<OpType, OpType> chainAncestorOpTypes = new Dictionary<OpType, OpType>
        {
            { OpType.WriteConf, OpType.KeepEditConfFromPcMode },
        };

        private static readonly Operations instance = new Operations();

        public static Operations Instance { get { return instance; } }

        private readonly object sync = new object();
        private readonly List<Operation> ops = new List<Operation>();
        private uint lastOpId;
        private uint lastTicket;

        private Operations()
        {
        }

        #region Client calls
        /// <summary>
        /// Returns false when the client got a ticket of a new or running operation; true when it
        /// joined a finished operation, whose result (or error) comes back at once and no ticket.
        /// </summary>
        public bool AddOp(DeviceIdent dev, OpType opType, OpRequestData requestData, uint clientTimeoutSec,
                          out uint ticket, out OpResponseData opResponseData, out Exception operationExc)
        {
            if (dev == null)
                throw new ArgumentNullException("dev");
            if (dev.ConnIdent == null)
                throw new ArgumentNullException("dev.ConnIdent");

            ticket = 0;
            opResponseData = null;
            operationExc = null;

            CreateOpThreadDelegate createOpThread = GetCreateOpThread(dev.DevType, opType);
            if (createOpThread == null)
                throw new OperationException(string.Format("Operation {0} is not supported by device {1}.", opType, dev.DevType), OperationErrorEnum.OpNotSupportedByDevice);

            lock (sync)
            {
                Operation ancestor = GetChainAncestor(dev, opType, requestData);

                foreach (Operation op in ops)
                {
                    if (op == ancestor || !op.Dev.ConnIdent.EqualsIntf(dev.ConnIdent))
                        continue;

                    if (op.IsSameOp(dev, opType, requestData))
                    {
                        if (op.Done)
                        {
                            opResponseData = op.Response;
                            operationExc = op.Error;
                            return true;
                        }
                        ticket = AddClient(op, clientTimeoutSec);
                        return false;
                    }

                    // A finished thread holds its interface no more.
                    if (op.ThreadEnded)
                        continue;

                    if (!op.Dev.ConnIdent.EqualsConn(dev.ConnIdent))
                        throw new OperationException(string.Format("Operation {0} in progress on the interface {1}.", op.Type, op.Dev.ConnIdent.IntfToString()),
                            op.Type == opType ? OperationErrorEnum.SameOpInProgressWithDiffDevButOnlyOneOpPerIntfAllowed : OperationErrorEnum.OpInProgressWithNotAllowedConcurency);
                    if (op.Dev.DevType != dev.DevType)
                        throw new OperationException(string.Format("Operation {0} in progress on the same connection with device {1}.", op.Type, op.Dev.DevType), OperationErrorEnum.OpOnSameConnInProgressButDiffDevType);
                    throw new OperationException(string.Format("Operation {0} in progress on the device.", op.Type),
                        op.Type == opType ? OperationErrorEnum.SameOpInProgress : OperationErrorEnum.OpInProgressWithNotAllowedConcurency);
                }

                uint opId = ++lastOpId;
                OpThreadBase thread = createOpThread(opId, ManagerThread.Instance.CmdsTable, (DeviceIdent)dev.Clone());
                thread.SetRequestData(requestData);
                Operation newOp = new Operation(opId, dev, opType, requestData, thread);
                thread.operation = newOp;

                if (ancestor != null)
                {
                    ((OpChainSuccessorRequestData)requestData).AncestorResponseData = (OpChainAncestorResponseData)ancestor.Response;
                    ancestor.UndertakenBySuccessor = true;
                }

                ops.Add(newOp);
                ticket = AddClient(newOp, clientTimeoutSec);
                thread.Start();
                OperationLog.Append(LogTypeEnum.Debug, string.Format("Operation {0} ({1}) started on {2}, ticket {3}.", opId, opType, dev, ticket));
                return false;
            }
        }

        public bool IsOpDone(uint ticket, out double progressPercent)
        {
            lock (sync)
            {
                Operation op = GetOpByTicket(ticket, true);
                progressPercent = op.Progress;
                return op.Done;
            }
        }

        /// <summary>
        /// True with the response of a successfully done operation, false with the error it failed with.
        /// </summary>
        public bool GetOpResult(uint ticket, out OpResponseData opResponseData, out Exception operationExc)
        {
            lock (sync)
            {
                Operation op = GetOpByTicket(ticket, true);
                if (!op.Done)
                    throw new OperationException(string.Format("Operation of ticket {0} is not done yet.", ticket), OperationErrorEnum.OpQueriedForResultButIsNotInDoneState);
                opResponseData = op.Response;
                operationExc = op.Error;
                return operationExc == null;
            }
        }

        /// <summary>
        /// Drops the client of the ticket; the operation ends with its last client. A ticket no
        /// longer in the table (its operation ended) is ignored.
        /// </summary>
        public void CancelClient(uint ticket)
        {
            lock (sync)
            {
                Operation op = GetOpByTicket(ticket, false);
                if (op == null)
                    return;
                if (op.UndertakenBySuccessor)
                    throw new OperationException(string.Format("Operation of ticket {0} was taken over by its successor operation.", ticket), OperationErrorEnum.CannotCancelChainAncestorOpAlreadyUndertakenBySuccessorOp);

                op.Clients.RemoveAll(c => c.Ticket == ticket);
                if (op.Clients.Count == 0)
                    EndOp(op);
            }
        }

        public string GetOpTableDebugString()
        {
            lock (sync)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("Operations: {0}", ops.Count));
                foreach (Operation op in ops)
                    sb.AppendLine(op.ToString());
                return sb.ToString();
            }
        }
        #endregion

        #region Manager thread calls
        /// <summary>
        /// Drops the clients that have not asked for longer than their timeout (0: no timeout) and
        /// ends the operations left without clients.
        /// </summary>
        public void CancelTimeoutedClients()
        {
            lock (sync)
            {
                DateTime now = DateTime.Now;
                foreach (Operation op in ops.ToArray())
                {
                    if (op.UndertakenBySuccessor)
                        continue;
                    int removed = op.Clients.RemoveAll(c => c.TimeoutSec > 0 && (now - c.LastAccess).TotalSeconds > c.TimeoutSec);
                    if (removed > 0 && op.Clients.Count == 0)
                    {
                        OperationLog.Append(LogTypeEnum.Info, string.Format("Operation {0} ({1}) ended: its clients timed out.", op.Id, op.Type));
                        EndOp(op);
                    }
                }
            }
        }

        public bool ContainsOp(uint opId)
        {
            lock (sync)
                return ops.Any(op => op.Id == opId);
        }
        #endregion

        #region Operation thread calls
        internal void SetOpSuccDone(Operation op, OpResponseData responseData)
        {
            lock (sync)
            {
                if (op.Done)
                    return;
                op.Response = responseData;
                op.Error = null;
                op.Progress = 1;
                op.Done = true;
            }
        }

        internal void SetOpFailed(Operation op, Exception exception, bool setOpToDone)
        {
            lock (sync)
            {
                if (op.Done)
                    return;
                if (op.Error == null)
                    op.Error = exception;
                if (setOpToDone)
                    op.Done = true;
            }
        }

        internal void SetFailedOpToDone(Operation op)
        {
            lock (sync)
            {
                if (op.Done)
                    return;
                if (op.Error == null)
                    op.Error = new OperationException("Operation ended without its result.", OperationErrorEnum.Unspecified);
                op.Done = true;
            }
        }

        internal bool SetOpToDoneIfOpInFailedState(Operation op)
        {
            lock (sync)
            {
                if (op.Error == null)
                    return false;
                op.Done = true;
                return true;
            }
        }

        internal void SetOpProgressRatio(Operation op, double ratio)
        {
            lock (sync)
                op.Progress = Math.Max(0, Math.Min(1, ratio));
        }

        internal void CancelAllOpClients(Operation op)
        {
            lock (sync)
            {
                op.Clients.Clear();
                ops.Remove(op);
            }
        }

        internal bool IsOpUndertakenBySuccessorOp(Operation op)
        {
            lock (sync)
                return op.UndertakenBySuccessor;
        }

        internal void OpThreadEnded(Operation op, bool terminated)
        {
            lock (sync)
            {
                op.ThreadEnded = true;
                if (!op.Done)
                {
                    if (op.Error == null)
                        op.Error = terminated ? new OperationException("Operation canceled.", OperationErrorEnum.Unspecified)
                                              : new OperationException("Operation ended without its result.", OperationErrorEnum.Unspecified);
                    op.Done = true;
                }
            }
        }
        #endregion

        private static CreateOpThreadDelegate GetCreateOpThread(DevType devType, OpType opType)
        {
            CreateOpThreadDelegate create;
            if (anyDeviceOpThreads.TryGetValue(opType, out create))
                return create;
            Dictionary<OpType, CreateOpThreadDelegate> devOps;
            if (devOpThreads.TryGetValue(devType, out devOps) && devOps.TryGetValue(opType, out create))
                return create;
            return null;
        }

        /// <summary>
        /// The finished operation a chained successor takes over; null for other operations.
        /// </summary>
        private Operation GetChainAncestor(DeviceIdent dev, OpType opType, OpRequestData requestData)
        {
            OpType ancestorOpType;
            if (!chainAncestorOpTypes.TryGetValue(opType, out ancestorOpType))
                return null;

            OpChainSuccessorRequestData successorData = requestData as OpChainSuccessorRequestData;
            if (successorData == null)
                throw new OperationException(OperationErrorEnum.OpIsChainSuccessorButInvalidRequestDataType);

            Operation ancestor = GetOpByTicket(successorData.AncestorTicket, false);
            if (ancestor == null)
                throw new OperationException(OperationErrorEnum.OpIsChainSuccessorButAncestorOpNotFoundByTicket);
            if (ancestor.Dev.DevType != dev.DevType)
                throw new OperationException(OperationErrorEnum.OpIsChainSuccessorButAncestorIsNotOfSameDevType);
            if (ancestor.Type != ancestorOpType)
                throw new OperationException(OperationErrorEnum.OpIsChainSuccessorButAncestorIsNotOfDemandedOpType);
            if (ancestor.Dev.SerialNumber != dev.SerialNumber)
                throw new OperationException(OperationErrorEnum.OpIsChainSuccessorButAncestorDevIdentHasDiffSN);
            if (!ancestor.Dev.ConnIdent.EqualsConn(dev.ConnIdent))
                throw new OperationException(OperationErrorEnum.OpIsChainSuccessorButAncestorDevConnNotEquals);
            if (!ancestor.Done)
                throw new OperationException(OperationErrorEnum.OpIsChainSuccessorButAncestorOpNotDoneYet);
            if (ancestor.Error != null || ancestor.UndertakenBySuccessor)
                throw new OperationException(OperationErrorEnum.OpIsChainSuccessorButAncestorOpFailed);
            return ancestor;
        }

        private Operation GetOpByTicket(uint ticket, bool throwWhenNotFound)
        {
            foreach (Operation op in ops)
            {
                OpClient client = op.Clients.FirstOrDefault(c => c.Ticket == ticket);
                if (client != null)
                {
                    client.LastAccess = DateTime.Now;
                    return op;
                }
            }
            if (throwWhenNotFound)
                throw new OperationException(string.Format("No operation of ticket {0}.", ticket), OperationErrorEnum.OpNotFndByTicket);
            return null;
        }

        private uint AddClient(Operation op, uint clientTimeoutSec)
        {
            uint ticket = ++lastTicket;
            if (ticket == 0)
                ticket = ++lastTicket;
            op.Clients.Add(new OpClient { Ticket = ticket, TimeoutSec = clientTimeoutSec, LastAccess = DateTime.Now });
            return ticket;
        }

        private void EndOp(Operation op)
        {
            op.Thread.Terminate();
            ops.Remove(op);
        }

        internal class OpClient
        {
            public uint Ticket;
            public uint TimeoutSec;
            public DateTime LastAccess;
        }

        internal class Operation
        {
            public Operation(uint id, DeviceIdent dev, OpType type, OpRequestData request, OpThreadBase thread)
            {
                Id = id;
                Dev = dev;
                Type = type;
                Request = request;
                Thread = thread;
                Clients = new List<OpClient>();
                Started = DateTime.Now;
            }

            public readonly uint Id;
            public readonly DeviceIdent Dev;
            public readonly OpType Type;
            public readonly OpRequestData Request;
            public readonly OpThreadBase Thread;
            public readonly List<OpClient> Clients;
            public readonly DateTime Started;

            public bool Done;
            public bool ThreadEnded;
            public bool UndertakenBySuccessor;
            public double Progress;
            public OpResponseData Response;
            public Exception Error;

            public bool IsSameOp(DeviceIdent dev, OpType type, OpRequestData request)
            {
                return Type == type && !UndertakenBySuccessor && Dev.DevType == dev.DevType && Dev.SerialNumber == dev.SerialNumber
                    && Dev.ConnIdent.EqualsConn(dev.ConnIdent) && RequestDataEqual(Request, request);
            }

            private static bool RequestDataEqual(OpRequestData a, OpRequestData b)
            {
                if (a == null || b == null)
                    return a == null && b == null;
                if (a.GetType() != b.GetType())
                    return false;
                return Serialize(a).SequenceEqual(Serialize(b));
            }

            private static byte[] Serialize(OpRequestData data)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    new DataContractSerializer(typeof(OpRequestData)).WriteObject(ms, data);
                    return ms.ToArray();
                }
            }

            public override string ToString()
            {
                return string.Format("Operation {0}: {1}; {2}; started {3:HH:mm:ss.fff}; {4}; progress {5:0.00}; tickets: {6}{7}",
                    Id, Type, Dev, Started,
                    !Done ? "in progress" : Error == null ? "done" : "failed: " + Error.Message,
                    Progress, string.Join(", ", Clients.Select(c => c.Ticket)),
                    UndertakenBySuccessor ? "; taken over by its successor" : string.Empty);
            }
        }
    }
}
