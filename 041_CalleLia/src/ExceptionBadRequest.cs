/*
 * An exception that carries a ResponseErrorVM for the reply plus a CanLog flag fixed at
 * construction, defaulting to false. Exception.Message is left at the base default.
 */
using System;

namespace CalleLia
{
    public class ExceptionBadRequest : Exception
    {
        public ResponseErrorVM ResponseErrorVM { get; set; }

        public bool CanLog { get; }

        public ExceptionBadRequest(ResponseErrorVM aResponseErrorVM, bool canLog = false)
        {
            ResponseErrorVM = aResponseErrorVM;
            CanLog = canLog;
        }

        public ExceptionBadRequest(ErrorCodeEnum errorCode, bool canLog = false)
        {
            ResponseErrorVM = new ResponseErrorVM(errorCode);
            CanLog = canLog;
        }
    }
}
