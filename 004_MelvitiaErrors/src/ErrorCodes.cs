/*
 * Lists the error codes that an error report pairs with the buffer position where the error arose.
 */
namespace Melvitia.Errors
{
    /// <summary>
    /// Members have no explicit values, so IncompletePage is 0 and each later member is one more;
    /// inserting or reordering members renumbers every member after that point.
    /// </summary>
    public enum ErrorCodes
    {
        IncompletePage,

        EmptyPage,

        NoHeaderPage,

        InvalidInput,

        ConflictingZChann,

        /// <summary>
        /// Перебор по одному времени отметки
        /// </summary>
        TooManySameTimes,

        CutBinaryRecord,

        CutAnalogRecord,

        /// <summary>
        /// В буфере недостаточно кредитов для полной аналоговой записи
        /// </summary>
        CutAnalogValues,

        CutMuteRecord,

        InvalidMark,

        EndOfPageExpected,

        RawInfoDataNull,

        RawInfoDataInvalidLenght,

        RawDataNull,

        RawConfigNull,

        RawConfigInvalidLenght,

        RSLib_RawRecInfoNotSet,

        RSLib_RecInfoBlockInvalidLength,

        RSLib_RecInfoBlockUnexpectedError,

        RSLib_DecodeConfigurationError,

        RSLib_DecodeRecordError,

        RSLib_GetDecodedRecordError,

        RSLib_EncodeConfigurationError,

        Page_IncompleteSize,

        Page_NotEnabledDetailMAven,

        Page_MArkEND,

        Page_ChannelOrderMismatch,
    }
}
