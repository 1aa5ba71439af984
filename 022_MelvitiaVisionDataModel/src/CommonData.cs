/*
 * Stores one licence flag, which starts true, and raises a change notification through the base
 * class whenever its value changes.
 */
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.VisionDataModel
{
    public class CommonData : ModelBase
    {
        private bool isFullLicence;

        /// <summary>
        /// Info about licence buying
        /// </summary>
        public bool IsFullLicence
        {
            get { return isFullLicence; }
            set
            {
                // Returning early on an equal value prevents redundant notifications to bound
                // listeners.
                if (isFullLicence == value) return;
                isFullLicence = value;
                OnPropertyChanged(nameof(IsFullLicence));
            }
        }

        /// <summary>
        /// Default values
        /// </summary>
        public CommonData()
        {
            isFullLicence = true;
        }

    }
}
