/*
 * Holds one licence flag, false after construction, that raises the inherited change notification
 * only when a differing value is set.
 */
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.VisionDataModel
{
    public class MultiLogger: ModelBase
    {
        /// <summary>
        /// 完整授權
        /// </summary>
        private bool isFullLicence;
        /// <summary>
        /// The notified name is a literal string, so renaming the property requires updating it
        /// too.
        /// </summary>
        public bool IsFullLicence { get => isFullLicence; set { if (isFullLicence == value) return; isFullLicence = value; OnPropertyChanged("IsFullLicence"); } }

        public MultiLogger() { isFullLicence = false; }
    }
}
