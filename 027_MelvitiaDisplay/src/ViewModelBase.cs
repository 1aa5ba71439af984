/*
 * Base for view-models: subclasses call OnPropertyChanged after setting a field so bound views
 * refresh.
 */
using System;
using System.ComponentModel;

namespace Melvitia.Display
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        internal void OnPropertyChanged(String propertyName)
        {
            // With no subscribers the event is null, so raising is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
