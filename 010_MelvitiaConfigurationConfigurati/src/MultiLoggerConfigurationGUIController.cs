using System;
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
            // the view model makes its page views: both on the UI thread, whichever thread the host calls from
            mainDispatcher.Invoke(new Action(() =>
            {
                MainViewModel = new MultiLoggerMenuMainVM(ConfigurationViewEnum.lockEdit, configuration, mainDispatcher, changeTimeout,
                    new Melvitia.VisionDataModel.VisionDataModel(), null);
                MainView = new ConfigurationMainView() { DataContext = MainViewModel };
            }));
        }
    }
}
