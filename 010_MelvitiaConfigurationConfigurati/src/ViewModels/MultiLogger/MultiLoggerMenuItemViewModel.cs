/*
 * Menu item for multi-logger pages that exposes the shared configuration as its multi-logger type.
 */
using System.Windows;
using System.Windows.Controls;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.ConfigurationGUI.Models;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    public class MultiLoggerMenuItemViewModel : MenuItemViewModel
    {
        /// <summary>
        /// Returns null when the root's Data is not a ConfigurationMultiLogger.
        /// </summary>
        public ConfigurationMultiLogger DataML { get { return this.RootMainViewModel.Data as ConfigurationMultiLogger; } }

        public MultiLoggerMenuItemViewModel(MainViewModel rootMainViewModel, UserControl view)
            : base(rootMainViewModel, view)
        {
            // Starts as unknown until a caller assigns the real page ID.
            this.ID = ConfigPageIDs.unknown;
        }
    }
}
