using System.Windows.Controls;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// What the host holds of an open configuration editor: its root view model and the view shown in a tab.
    /// </summary>
    public abstract class ConfigurationGUIController
    {
        public ConfMenuMainVM MainViewModel { get; protected set; }

        public UserControl MainView { get; protected set; }

        public void Dispose()
        {
            MainViewModel?.Dispose();
            MainViewModel = null;
            MainView = null;
        }
    }
}
