/*
 * Base for protocol responses, carrying the per-response flags that steer error checks and
 * retries, and printing them for debug logs. Controller reads
 * RepeatAttemptIfUnexpectedResponseDetected to decide whether an unexpected response is retried.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols
{
    public abstract class Response : IDebugStringClass
    {
        private byte[] errorResponseRepeatForResponseCodes;

        /// <summary>
        /// Defaults: the error response check is on, every kind of repeat is off, and the list of
        /// response codes is empty.
        /// </summary>
        public Response()
        {
            PerformErrorResponseCheck = true;

            RepeatAttemptIfErrorResponseDetected = false;

            //for completness add initialization of member errorResponseRepeatForResponseCodes
            ErrorResponseRepeatForResponseCodes = new byte[0];

            RepeatAttemptIfUnexpectedResponseDetected = false;
        }

        public bool PerformErrorResponseCheck
        {
            get;
            set;
        }

        public bool RepeatAttemptIfErrorResponseDetected
        {
            get;
            set;
        }

        /// <summary>
        /// A null assignment is stored as an empty array, so readers never get null from this
        /// property.
        /// </summary>
        public byte[] ErrorResponseRepeatForResponseCodes
        {
            get
            {
                return errorResponseRepeatForResponseCodes;
            }
            set
            {
                if (value == null)
                {
                    errorResponseRepeatForResponseCodes = new byte[0];
                }
                else
                {
                    errorResponseRepeatForResponseCodes = value;
                }
            }
        }

        public bool RepeatAttemptIfUnexpectedResponseDetected
        {
            get;
            set;
        }

        /// <summary>
        /// Subclasses can override this to add their own fields; the codes print as dash-separated
        /// hex.
        /// </summary>
        public virtual string ToDebugString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(String.Format("PerformErrorResponseCheck: {0}", PerformErrorResponseCheck));

            sb.AppendLine(String.Format("RepeatAttemptIfErrorResponseDetected: {0}", RepeatAttemptIfErrorResponseDetected));

            sb.AppendLine(String.Format("errorResponseRepeatForResponseCodes: {0}", errorResponseRepeatForResponseCodes != null ? BitConverter.ToString(errorResponseRepeatForResponseCodes) : "NULL"));

            sb.AppendLine(String.Format("RepeatAttemptIfUnexpectedResponseDetected: {0}", RepeatAttemptIfUnexpectedResponseDetected));

            return sb.ToString();
        }
    }
}
