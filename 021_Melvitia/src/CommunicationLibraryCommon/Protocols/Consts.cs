using System;

namespace Melvitia.CommunicationLibraryCommon.Protocols
{
    /// <summary>
    /// Consts to protocol communications
    /// </summary>
    public static class Consts
    {
        #region ReadRtcData

        /// <summary>
        /// Read rtc_data_len is equal 16 bytes
        /// </summary>
        public const int READ_RTC_DATA_LEN = 16;

        #endregion // ReadRtcData

        /// <summary>
        /// Define empty data buffer
        /// </summary>
        public readonly static Byte[] DATA_EMPTY = new Byte[0];
    }
}
