/*
 * Mutable holder for six alarm-related report options, two flags and four title strings, all set
 * by the constructor and changeable later through public setters.
 */
namespace Melvitia.Reports.Multilogger
{
    public class ReportAlarmsSettings
    {
        public bool Enabled { get; set; }
        public bool StateTitles { get; set; }

        public string Alarm1Title { get; set; }
        public string Alarm2Title { get; set; }
        public string ActiveTitle { get; set; }
        public string InactiveTitle { get; set; }

        /// <summary>
        /// Copies each argument into its property unchanged, with no checks, so null titles are
        /// stored as null.
        /// </summary>
        public ReportAlarmsSettings(
            bool enabled,
            bool stateTitles,
            string alarm1Title,
            string alarm2Title,
            string activeTitle,
            string inactiveTitle)
        {
            Enabled = enabled;
            StateTitles = stateTitles;

            Alarm1Title = alarm1Title;
            Alarm2Title = alarm2Title;
            ActiveTitle = activeTitle;
            InactiveTitle = inactiveTitle;
        }
    }
}
