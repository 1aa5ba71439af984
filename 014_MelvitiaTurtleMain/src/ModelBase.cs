using System;
using System.ComponentModel;

namespace Melvitia.Turtle.Main
{
	/// <summary>
	/// Base of the program's models: property change notification and a copy of the model.
	/// </summary>
	[Serializable]
	public abstract class ModelBase : INotifyPropertyChanged, ICloneable
	{
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// Base of the program's view models: property change notification.
	/// </summary>
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
