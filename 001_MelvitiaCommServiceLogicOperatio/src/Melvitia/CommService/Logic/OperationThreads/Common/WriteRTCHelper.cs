/*
 * Fills the data of the device's real-time-clock write from a DateTime: each clock field goes to
 * its position from WriteRtcDataPosConsts, in BCD except the weekday.
 */
using System;

using EvdaVan.ConvertUtils;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.CommService.Logic.OperationThreads.Common
{
    public static class WriteRTCHelper
    {
        /// <summary>
        /// The 7 RTC registers written to the device (BCD, in the order of WriteRtcDataPosConsts)
        /// </summary>
        public static void PrepareWriteRtcData(DateTime dt, byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            // Only the first 7 bytes are written; any further bytes of a longer buffer keep their
            // values.
            if (data.Length < 7)
                throw new ArgumentOutOfRangeException("data");

            data[WriteRtcDataPosConsts.SECONDS] = Numerics.IntToBcd(dt.Second);
            data[WriteRtcDataPosConsts.MINUTES] = Numerics.IntToBcd(dt.Minute);
            data[WriteRtcDataPosConsts.HOURS] = Numerics.IntToBcd(dt.Hour);
            data[WriteRtcDataPosConsts.DAYS] = Numerics.IntToBcd(dt.Day);
            // The weekday is the raw DayOfWeek number, Sunday 0 to Saturday 6; below 10 this
            // equals its BCD form.
            data[WriteRtcDataPosConsts.WEEKDAYS] = (byte)dt.DayOfWeek;
            data[WriteRtcDataPosConsts.MONTHCENTURY] = Numerics.IntToBcd(dt.Month);
            // Only the last two digits of the year are sent: a year ending in 37 becomes 0x37, and
            // no century is written.
            data[WriteRtcDataPosConsts.YEARS] = Numerics.IntToBcd(dt.Year % 100);
        }
    }
}
