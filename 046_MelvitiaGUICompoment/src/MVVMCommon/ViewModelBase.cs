namespace Melvitia.GUICompoment.MVVMCommon
{
	/// <summary>
	/// Base of the view models: OnPropertyChanged (ModelBase's) tells bound views which property changed.
	/// </summary>
	public abstract class ViewModelBase : ModelBase
	{
	}
}
