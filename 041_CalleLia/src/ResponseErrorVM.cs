/*
 * Wraps a single ErrorDetailVM as the error body of a response. Each overload builds the detail
 * through the matching ErrorDetailVM constructor, and the parameterless one leaves it null.
 */
namespace CalleLia
{
    public class ResponseErrorVM
    {
        public ErrorDetailVM ErrorDetail { get; set; }

        public ResponseErrorVM() { }

        public ResponseErrorVM(ErrorDetailVM errorDetail)
        {
            ErrorDetail = errorDetail;
        }

        public ResponseErrorVM(ErrorCodeEnum errorCode)
        {
            // Passes true explicitly, so a response built from a code alone always asks for
            // notification.
            ErrorDetail = new ErrorDetailVM(errorCode, true);
        }

        public ResponseErrorVM(ErrorCodeEnum errorCode, string userMsg, bool notify = true)
        {
            ErrorDetail = new ErrorDetailVM(errorCode, userMsg, notify);
        }

        public ResponseErrorVM(ErrorCodeEnum errorCode, string userMsg, string innerMsg, bool notify = true)
        {
            ErrorDetail = new ErrorDetailVM(errorCode, userMsg, innerMsg, notify);
        }

        public override string ToString()
        {
            string retVal = "ErrorDetail: ";
            // ErrorDetail may be unset through the parameterless constructor or the setter, which
            // gives "ErrorDetail: null".
            if (ErrorDetail == null) retVal += "null";
            else retVal += ErrorDetail.ToString();

            return retVal;
        }
    }
}
