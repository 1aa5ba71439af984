/*
 * One request/response pair that an operation thread hands to the manager thread (through the
 * commands table) and waits for. The manager thread runs it on the controller of the command's
 * interface and marks it done, with the exception it ended in when it failed.
 */
using System;
using System.Threading;

using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols;

namespace Melvitia.CommService.Logic
{
    public class Command
    {
        private readonly ManualResetEvent doneEvent = new ManualResetEvent(false);

        public Command(uint opId, DeviceIdent devIdent, Request request, Response response)
        {
            if (devIdent == null)
                throw new ArgumentNullException("devIdent");
            if (request == null)
                throw new ArgumentNullException("request");
            if (response == null)
                throw new ArgumentNullException("response");

            OpId = opId;
            DevIdent = devIdent;
            Request = request;
            Response = response;
        }

        public uint OpId { get; private set; }
        public DeviceIdent DevIdent { get; private set; }
        public Request Request { get; private set; }
        public Response Response { get; private set; }

        public bool Done { get; private set; }

        /// <summary>
        /// Done without an error: Response holds the device's answer
        /// </summary>
        public bool SuccDone { get { return Done && Exception == null; } }

        public Exception Exception { get; private set; }

        public WaitHandle DoneWaitHandle { get { return doneEvent; } }

        internal void SetDone(Exception exception)
        {
            Exception = exception;
            Done = true;
            doneEvent.Set();
        }
    }
}
