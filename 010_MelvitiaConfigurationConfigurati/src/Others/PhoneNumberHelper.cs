using Melvitia.VisionDataModel;

namespace Melvitia.Configuration.ConfigurationGUI.Others
{
    /// <summary>
    /// Help texts for entering a phone number: the international form, with the leading plus sign and the
    /// country code of the program's culture.
    /// </summary>
    public class PhoneNumberHelper
    {
        readonly Melvitia.VisionDataModel.VisionDataModel visionDM;

        public PhoneNumberHelper(Melvitia.VisionDataModel.VisionDataModel visionDM)
        {
            this.visionDM = visionDM;
        }

        /// <summary>
        /// An example number in the international form, e.g. "+420 123 456 789".
        /// </summary>
        public string PhoneNumberPlusCharRequiredInfoExample
        {
            get
            {
                string country = visionDM?.ProgramCulture?.TwoLetterISOLanguageName == "cs" ? "420" : "44";
                return "+" + country + " 123 456 789";
            }
        }
    }
}
