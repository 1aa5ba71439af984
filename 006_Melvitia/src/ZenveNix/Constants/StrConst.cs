/*
 * Fixed strings used by the storer: exception messages, the 0/1 tokens for binary and interrupt
 * fields, the timestamp format, and the composite formats for batch rows.
 */
namespace ZenveNix.Constants
{
    public static class StrConst
    {
        public const string FixBinaryState0 = "0";

        public const string FixBinaryState1 = "1";

        /// <summary>
        /// Custom DateTime format giving the date, a T, 24-hour time and three-digit milliseconds,
        /// so batch rows carry millisecond precision.
        /// </summary>
        public const string FixDTFormatISO8601 = "yyyy-MM-ddTHH:mm:ss.fff";

        public const string FixExceptionCdb = "cdb";

        public const string FixExceptionChansUnknownDataType = "DldbMultiloggerDataStorer.StoreChans: Unknown DataTypeEnum";

        public const string FixExceptionData = "data";

        public const string FixExceptionDataUnknownDataType = "DldbMultiloggerDataStorer.StoreData: Unknown DataTypeEnum";

        public const string FixExceptionDecsOutOfByte = "DldbMultiloggerDataStorer.StoreChans: anlgChan.QuantityDecs out of byte range";

        public const string FixExceptionFile = "file";

        public const string FixExceptionIncorrectCall = "DldbMultiloggerDataStorer.ProcessPart: Incorrect call. Storer must be in InicDone or InProgress state.";

        public const string FixExceptionStoringDataFailed = "Storing data to database failed: ";

        public const string FixExceptionUnknownArgActionType = "Unknown type of argument action";

        public const string FixExceptionUnknownArgChannelType = "Unknown type of argument chan";

        public const string FixExceptionUnknownDoState = "DldbMultiloggerDataStorer.ProcessPart: Unknown doState";

        public const string FixExceptionUnknownValue = "DldbStorerResultCnts.Inc: unknown value of argument entity";

        public const string FixInterruptState0 = "0";

        public const string FixInterruptState1 = "1";

        /// <summary>
        /// {0} receives the duplicated channel id.
        /// </summary>
        public const string FmtExceptionCannotInsertSameKey = "DldbMultiloggerDataStorer.StoreChans: can not insert into virtChanSearchTable, because it already contains key {0}";

        /// <summary>
        /// Batch row layouts, with seven semicolon-separated fields for alarm rows, six for analog
        /// and four for binary; StoreDataBatch appends '\r' to each row, and the field count must
        /// match the arguments it passes.
        /// </summary>
        public const string FmtStoreDataBatchAlarm = "{0};{1};{2};{3};{4};{5};{6}";

        public const string FmtStoreDataBatchAnalog = "{0};{1};{2};{3};{4};{5}";

        public const string FmtStoreDataBatchBinary = "{0};{1};{2};{3}";
    }
}
