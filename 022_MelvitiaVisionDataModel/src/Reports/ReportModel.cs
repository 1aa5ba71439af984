/*
 * Carries a report's settings as a serializable plain object: title, company details, approver,
 * last start date and time, result type, and display toggles.
 */
using System;
namespace Melvitia.VisionDataModel.Reports
{
    [Serializable]
    public class ReportModel
    {
        public string ReportTitle { get; set; }

        public string CompanyAddress { get; set; }

        public string CompanyLogoPath { get; set; }

        public string CompanyWebAddress { get; set; }

        public string ApprovedBy { get; set; }

        public DateTime LastStartDate { get; set; }

        public TimeSpan LastStartTime { get; set; }

        public uint ResultType { get; set; }

        public bool ShowAlarmStatistics { get; set; }

        public bool ShowFileName { get; set; }

        public ReportModel()
        {
            // Alarm statistics are shown by default, while the file name flag starts false and
            // every string starts null.
            ShowAlarmStatistics = true;
        }
    }
}
