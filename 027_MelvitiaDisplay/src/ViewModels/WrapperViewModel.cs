/*
 * Holds the screen shown in the wrapper; assigning Content notifies bound hosts, so screens can be
 * swapped.
 */
using System.Windows.Controls;

namespace Melvitia.Display.ViewModels
{
    public class WrapperViewModel : ViewModelBase
    {
        public UserControl content;
        public UserControl Content
        {
            get { return content; }
            set
            {
                content = value;
                OnPropertyChanged("Content");
            }
        }
    }
}
