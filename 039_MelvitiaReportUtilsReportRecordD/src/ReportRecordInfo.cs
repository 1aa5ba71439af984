/*
 * Carries the header of a multilogger report record, namely its time span, file name, description
 * and serial number, none of which change after construction.
 */
using System;

namespace Melvitia.ReportUtils.ReportRecordData.Multilogger
{
    public class ReportRecordInfo
    {
        public DateTime StartDateTime { get; private set; }

        public DateTime EndDateTime { get; private set; }

        public string FileName { get; private set; }

        public string Description { get; private set; }

        public string SerialNumber { get; private set; }

        /// <summary>
        /// Each argument is stored as passed, without checking that end follows start and without
        /// any handling of null strings.
        /// </summary>
        public ReportRecordInfo(DateTime startDateTime, DateTime endDateTime, string fileName, string description, string serialNumber)
        {
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
            FileName = fileName;
            Description = description;
            SerialNumber = serialNumber;
        }
    }
}
