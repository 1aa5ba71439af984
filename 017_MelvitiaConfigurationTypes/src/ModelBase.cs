/*
 * Lets derived models tell bound views about changes by calling OnPropertyChanged with the name of
 * the changed property.
 */
using System.ComponentModel;

namespace Melvitia.Configuration.Types
{
    public abstract class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        public void OnPropertyChanged(string propertyName)
        {
            // Nothing is raised when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
