/*
 * Supplies the pack URI path of the help image, picking a file for the language of the culture
 * passed in. The path falls back to the default image when the localized resource cannot be
 * loaded.
 */
using System;
using System.Windows.Media.Imaging;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    /// <summary>
    /// ViewModel for help with application
    /// </summary>
    public class ULoggerHelpViewModel : HelpViewModel
    {
        private System.Globalization.CultureInfo cultureInfo;
        /// <summary>
        /// Path to launcher img
        /// </summary>
        public string HelpImgFilePath
        {
            get
            {
                string fileName = "LCDScreenPreferencesHelp2.png";
                string path = "/PictureLibrary;component/Pictures/ConfGUI/";
                string fullImgPath = path + fileName;
                // Only the listed two-letter codes have their own image, and any other language
                // keeps the default file name.
                switch (cultureInfo.TwoLetterISOLanguageName)
                {
                    case "cs":
                        fileName = "LCDScreenPreferencesHelp2-cs.png";
                        break;
                    case "nl":
                        fileName = "LCDScreenPreferencesHelp2-nl.png";
                        break;
                    case "pl":
                        fileName = "LCDScreenPreferencesHelp2-pl.png";
                        break;
                    case "tr":
                        fileName = "LCDScreenPreferencesHelp2-tr.png";
                        break;
                    case "de":
                        fileName = "LCDScreenPreferencesHelp2-de.png";
                        break;
                    case "es":
                        fileName = "LCDScreenPreferencesHelp2-es.png";
                        break;
                    case "fr":
                        fileName = "LCDScreenPreferencesHelp2-fr.png";
                        break;
                }
                fullImgPath = path + fileName;
                try
                {
                    // The image is built only to test that the resource exists; the BitmapImage is
                    // discarded and only the path is returned.
                    BitmapImage image = new BitmapImage(new Uri("pack://application:,,," + fullImgPath));
                }
                catch
                {
                    // Any load failure falls back to the default image path.
                    fullImgPath = path + "LCDScreenPreferencesHelp2.png";
                }
                return fullImgPath;
            }
        }
        /// <summary>
        /// Default constructor of help view model
        /// </summary>
        /// <param name="aOkAction">action, which will be performed when button OK is pressed</param>
        public ULoggerHelpViewModel(Action aOkAction, System.Globalization.CultureInfo aCultureInfo) : base(aOkAction)
        {
            // Read by HelpImgFilePath on every access, so a null culture throws when the path is
            // read.
            cultureInfo = aCultureInfo;
        }
    }
}
