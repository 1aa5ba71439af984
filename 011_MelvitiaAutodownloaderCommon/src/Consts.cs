using System.Linq;

namespace Melvitia.AutodownloaderCommon
{
    public class Consts
    {
        public const string AUTODOWNLOADER_SVC_NAME = "MeasDataAutodownloaderSvc";
        public const string AUTODOWNLOADER_SVC_DISPLAY_NAME = "Autodownloader Service";
        public const string AUTODOWNLOADER_SVC_DESCRIPTION = "Periodically downloads measured data from devices and stores it to file/dabase.";

        ///<summary>Event log name used by Autodownloader</summary>
        public const string LOG = "Autodownloader";

        ///<summary>Event log source name used by Autodownloader service</summary>
        public const string AUTODOWNLOADER_SRC = "Autodownloader - Service";

        ///<summary>Event source name for Autodownloader business object</summary>
        public const string AUTODOWNLOADER_BUSINESS_SRC = "Autodownloader - Business";
    }
}
