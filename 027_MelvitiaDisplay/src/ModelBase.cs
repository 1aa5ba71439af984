/*
 * Same change-notification base as for view-models, used by model classes. Subclasses raise it
 * after changing a field.
 */
using System;
using System.ComponentModel;

namespace Melvitia.Display
{
    public abstract class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        internal void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
