/*
 * Provides one process-wide log for the communication code: a lazily created singleton, preset to
 * the standard log types, with static Append and AppendData shortcuts that forward to the shared
 * instance.
 */
using Melvitia.ServiceUtils;

namespace Melvitia.CommunicationLibrary
{
    public class CommunicationLog : Melvitia.ServiceUtils.Log
    {
        private static volatile CommunicationLog instance;
        private static object oLock = new object();       

        public static CommunicationLog Instance
        {
            get
            {
                // Double-checked locking: the volatile field lets the fast path skip the lock, and
                // the second check inside the lock stops two racing threads from each creating an
                // instance.
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                        {
                            instance = new CommunicationLog();
                        }
                    }
                }

                return instance;
            }
        }

        private CommunicationLog() : base()
        {
            this.WhatTypesToAppend = Log.LOG_STANDARD;
        }

        public static void Append(ServiceUtils.LogTypeEnum type, string msg)
        {
            Instance.InternalAppend(type, msg);
        }

        public static void AppendData(string msg, byte[] data)
        {
            Instance.InternalAppendData(msg, data, (Log.DataDecoder)null);
        }
    }
}
