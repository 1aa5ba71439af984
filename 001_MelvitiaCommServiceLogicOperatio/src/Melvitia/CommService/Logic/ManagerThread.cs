/*
 * Runs the commands of the operation threads on the devices. Commands wait in the commands table;
 * the manager thread hands each to the worker of its interface (serial port, USB device, IP address
 * and port), which runs them one after another on that interface's Controller. A controller left
 * idle for IDLE_CLOSE_MS is closed, so a port is free while no operation uses it. Once a second the
 * manager thread lets Operations drop the clients that stopped asking (client timeouts).
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

using Melvitia.CommunicationLibrary;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.Threading;

namespace Melvitia.CommService.Logic
{
    public class ManagerThread : ThreadWrapper
    {
        private const int IDLE_CLOSE_MS = 1000;
        private const int CLIENT_TIMEOUTS_CHECK_MS = 1000;

        private static readonly ManagerThread instance = new ManagerThread();

        public static ManagerThread Instance { get { return instance; } }

        private readonly Dictionary<ConnectionIdent, IntfWorker> workers = new Dictionary<ConnectionIdent, IntfWorker>(new IntfEqualityComparer());
        private bool started;

        private ManagerThread()
        {
            CmdsTable = new CmdsTable();
            IsBackground = true;
        }

        public CmdsTable CmdsTable { get; private set; }

        /// <summary>
        /// Starts the thread on the first call; later calls do nothing.
        /// </summary>
        public override void Start()
        {
            lock (this)
            {
                if (started)
                    return;
                started = true;
            }
            base.Start();
        }

        protected override void Execute()
        {
            DateTime lastTimeoutsCheck = DateTime.Now;
            while (!Terminated)
            {
                CmdsTable.AddedWaitHandle.WaitOne(200);

                foreach (Command cmd in CmdsTable.TakeAll())
                {
                    IntfWorker worker;
                    if (!workers.TryGetValue(cmd.DevIdent.ConnIdent, out worker))
                    {
                        worker = new IntfWorker((ConnectionIdent)cmd.DevIdent.ConnIdent.Clone());
                        workers.Add(worker.ConnIdent, worker);
                    }
                    worker.Queue.Add(cmd);
                }

                if ((DateTime.Now - lastTimeoutsCheck).TotalMilliseconds >= CLIENT_TIMEOUTS_CHECK_MS)
                {
                    lastTimeoutsCheck = DateTime.Now;
                    try
                    {
                        Operations.Instance.CancelTimeoutedClients();
                    }
                    catch (Exception ex)
                    {
                        OperationLog.Append(LogTypeEnum.Error, "ManagerThread: client timeouts check failed: " + new ExcExplorer(ex).FullDebug);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the commands of one interface in the order they came.
        /// </summary>
        private class IntfWorker
        {
            public readonly ConnectionIdent ConnIdent;
            public readonly BlockingCollection<Command> Queue = new BlockingCollection<Command>();
            private Controller controller;

            public IntfWorker(ConnectionIdent connIdent)
            {
                ConnIdent = connIdent;
                new Thread(Run) { IsBackground = true, Name = "CommService interface " + connIdent.IntfToString() }.Start();
            }

            private void Run()
            {
                while (true)
                {
                    Command cmd;
                    if (!Queue.TryTake(out cmd, IDLE_CLOSE_MS))
                    {
                        CloseController();
                        continue;
                    }

                    // The command of an operation that has ended (canceled, timed out) is not sent.
                    if (!Operations.Instance.ContainsOp(cmd.OpId))
                    {
                        cmd.SetDone(new OperationException("Operation ended before its command was sent.", OperationErrorEnum.OpNotFndByTicket));
                        continue;
                    }

                    try
                    {
                        if (controller == null)
                            controller = new Controller(ConnIdent, CommunicationConf.Instance);
                        controller.GeneralCommand(cmd.DevIdent, cmd.Request, cmd.Response);
                        cmd.SetDone(null);
                    }
                    catch (Exception ex)
                    {
                        // The next command starts on a freshly opened interface.
                        CloseController();
                        cmd.SetDone(ex);
                    }
                }
            }

            private void CloseController()
            {
                if (controller == null)
                    return;
                try
                {
                    controller.Dispose();
                }
                catch (Exception ex)
                {
                    OperationLog.Append(LogTypeEnum.Error, "ManagerThread: closing " + ConnIdent.IntfToString() + " failed: " + new ExcExplorer(ex).UserMessage);
                }
                controller = null;
            }
        }
    }
}
