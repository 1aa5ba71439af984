/*
 * Enumerates the error kinds that an ErrorReport can carry.
 */
namespace Melvitia.RecordCodecs {
    /// <summary>
    /// Each member has an explicit number from 0 to 16, so reordering members never changes a
    /// code's value.
    /// </summary>
    public enum ErrorCodes {
        IncompletePage = 0,
        EmptyPage = 1,
        NoHeaderPage = 2,
        InvalidInput = 3,
        ConflictingZChann = 4,
        TooManySameTimes = 5,
        CutBinaryRecord = 6,
        CutAnalogRecord = 7,
        CutAnalogValues = 8,
        CutMuteRecord = 9,
        InvalidMark = 10,
        EndOfPageExpected = 11,
        RawInfoDataNull = 12,
        RawInfoDataInvalidLenght = 13,
        RawDataNull = 14,
        RawConfigNull = 15,
        RawConfigInvalidLenght = 16
    }
}
