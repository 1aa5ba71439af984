using System.Windows.Threading;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger;
using Melvitia.Configuration.ConfigurationGUI.Views;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// The Multilogger configuration editor of a configuration read from the device: edited in lock-edit mode,
    /// its menu page tree in <see cref="ConfigurationMainView"/>.
    /// </summary>
    public class MultiLoggerConfigurationGUIController : ConfigurationGUIController
    {
        public MultiLoggerConfigurationGUIController(ConfigurationMultiLogger configuration, Dispatcher mainDispatcher, byte changeTimeout)
        {
            MainViewModel = new MultiLoggerMenuMainVM(ConfigurationViewEnum.lockEdit, configuration, mainDispatcher, changeTimeout,
                new Melvitia.VisionDataModel.VisionDataModel(), null);
            MainView = new ConfigurationMainView() { DataContext = MainViewModel };
        }
    }
}
