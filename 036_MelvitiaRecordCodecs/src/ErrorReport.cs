/*
 * Pairs an int position with an ErrorCodes value; the constructor sets both fields.
 */
namespace Melvitia.RecordCodecs {
    public struct ErrorReport {

        // data
        public int Position;
        /// <summary>
        /// A default ErrorReport holds ErrorCode zero, which is IncompletePage, and Position zero.
        /// </summary>
        public ErrorCodes ErrorCode;


        // constructors
        public ErrorReport(int position, ErrorCodes errorCode) {
            Position = position;
            ErrorCode = errorCode;
        }
    }
}
