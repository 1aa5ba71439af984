/*
 * Keeps a single log of the service's operations, created on first use, and lets any thread write
 * to it through the static Append without holding a reference to the instance.
 */
using Melvitia.ServiceUtils;

namespace Melvitia.CommService.Logic
{
    /// <summary>
    /// The log of the operations the communication service runs
    /// </summary>
    public class OperationLog : Log
    {
        private static volatile OperationLog instance;
        private static object oLock = new object();

        public static OperationLog Instance
        {
            get
            {
                // The outer check skips the lock once the log exists. The check repeated under
                // oLock stops two threads that both saw null from each creating a log.
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                        {
                            instance = new OperationLog();
                        }
                    }
                }

                return instance;
            }
        }

        private OperationLog() : base()
        {
            // Only the entry types in the standard set are written; Append calls with other types
            // are filtered by the base Log.
            this.WhatTypesToAppend = Log.LOG_STANDARD;
        }

        public static void Append(LogTypeEnum type, string msg)
        {
            Instance.InternalAppend(type, msg);
        }
    }
}
