using System.Collections.Generic;

namespace Melvitia.Reports.ReportConfig
{
    /// <summary>
    /// The sections a summary report is built from; a configuration editor clears them before it imports its pages.
    /// </summary>
    public class ReportConfig
    {
        public List<object> Sections { get; } = new List<object>();

        public void ClearAllSections()
        {
            Sections.Clear();
        }
    }
}
