/*
 * Base for view models that need the shared main view model, which the constructor stores for
 * later reads.
 */
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public abstract class BasedOnMainViewModel : ViewModelBase
    {
        public MainViewModel RootMainViewModel { get; private set; }

        public BasedOnMainViewModel(MainViewModel rootMainViewModel)
            : base()
        {
            this.RootMainViewModel = rootMainViewModel;
        }
    }
}
