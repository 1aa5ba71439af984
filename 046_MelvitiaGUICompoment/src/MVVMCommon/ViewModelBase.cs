using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Melvitia.GUICompoment.MVVMCommon
{
	/// <summary>
	/// Base of the view models: OnPropertyChanged tells bound views which property changed.
	/// </summary>
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
