using XPortFlashConfiguration = Melvitia.Configuration.Types.XPortFlash.Configuration;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter
{
    /// <summary>
    /// One panel of the LAN adapter setup: shown when the adapter holds one of its settings, selected by
    /// MainPanelViewModel, loading its settings from the adapter's configuration and storing them back.
    /// </summary>
    public abstract class BasePanelViewModel : Melvitia.GUICompoment.MVVMCommon.ViewModelBase
    {
        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public abstract bool IsVisible { get; }

        public abstract bool IsValid { get; }

        public virtual void LoadDataFrom(XPortFlashConfiguration config)
        {
        }

        public virtual void StoreDataTo(XPortFlashConfiguration config)
        {
        }
    }
}
