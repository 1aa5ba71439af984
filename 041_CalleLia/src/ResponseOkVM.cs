/*
 * A success response body carrying a single text message.
 */
namespace CalleLia
{
    public class ResponseOkVM
    {
        public string Message { get; set; }

        public ResponseOkVM(string message)
        {
            Message = message;
        }
    }
}
