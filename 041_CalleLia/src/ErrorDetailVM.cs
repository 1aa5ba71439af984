/*
 * Describes one error by its code, a notify flag and two messages. Each message falls back to text
 * derived from the code when it is null or empty, and ResponseErrorVM wraps this object as its
 * ErrorDetail.
 */
namespace CalleLia
{
    public class ErrorDetailVM
    {
        public bool Notify { get; set; }

        public ErrorCodeEnum ErrorCode { get; set; }

        private string userMessage;
        /// <summary>
        /// Storing null or "" does not blank the message, because reads then return
        /// ErrorCodeEnumStr.EnumToString(ErrorCode).
        /// </summary>
        public string UserMessage
        {
            get
            {
                if (string.IsNullOrEmpty(userMessage))
                    return ErrorCodeEnumStr.EnumToString(ErrorCode);
                else
                    return userMessage;
            }
            set
            {
                userMessage = value;
            }
        }

        private string innerMessage;
        /// <summary>
        /// Falls back to the bare enum name rather than to the user sentence.
        /// </summary>
        public string InnerMessage {
            get {
                if (string.IsNullOrEmpty(innerMessage))
                    return ErrorCode.ToString();
                return innerMessage;
            }
            set {
                innerMessage = value;
            } 
        }

        public ErrorDetailVM() { }

        public ErrorDetailVM(ErrorCodeEnum errorCode, bool notify = true)
        {
            ErrorCode = errorCode;
            Notify = notify;
        }

        /// <summary>
        /// Chains through the two-argument constructor so that the code and the flag are set first.
        /// The four-argument overload chains through this one in turn.
        /// </summary>
        public ErrorDetailVM(ErrorCodeEnum errorCode, string userMsg, bool notify = true) :
            this(errorCode, notify)
        {
            UserMessage = userMsg;
        }

        public ErrorDetailVM(ErrorCodeEnum errorCode, string userMsg, string innerMsg, bool notify = true) : 
            this(errorCode, userMsg, notify) {
            InnerMessage = innerMsg;
        }

        public override string ToString()
        {
            return string.Format("Notify: {0},\r\nErrorCode: {1},\r\nUserMessage: {2},\r\nInnerMessage: {3}",
                Notify, ErrorCode, UserMessage, InnerMessage);
        }
    }
}
