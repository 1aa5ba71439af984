/*
 * Wraps a ContentControl supplied by the host so a ULogger page can show it; setting Content
 * raises a change notification, so bound views pick up any replacement.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    /// <summary>
    /// Factory default page: shows the control the host supplies.
    /// </summary>
    public class ULoggerFactoryDefaultVM : ULoggerConfCommonVM
    {
        private ContentControl content;

        public ContentControl Content
        {
            get { return content; }
            set
            {
                content = value;
                // The constructor assigns through this setter as well, so the notification also
                // fires once during construction.
                OnPropertyChanged("Content");
            }
        }

        public ULoggerFactoryDefaultVM(ULoggerMenuMainVM rootMainViewModel, ContentControl aContent) : base(rootMainViewModel)
        {
            Content = aContent;
        }
    }
}
