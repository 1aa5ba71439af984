namespace Melvitia.Errors
{
    public class ErrorReport
    {
        /// <summary>
        /// Позиция в буфере, где возникла ошибка
        /// </summary>
        public int Position { get; set; }

        public ErrorCodes ErrorCode { get; set; }

        public ErrorReport(int position, ErrorCodes errorCode) 
        {
            Position = position;
            ErrorCode = errorCode;
        }
    }
}
