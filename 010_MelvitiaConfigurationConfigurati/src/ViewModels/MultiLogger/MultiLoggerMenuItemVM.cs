/*
 * Narrows the menu-item base to multilogger page IDs, passing the view and the enum value cast to
 * int.
 */
using Melvitia.Configuration.Types.Multilogger;
using System.Windows.Controls;
using Melvitia.Configuration.Types;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    internal class MultiLoggerMenuItemVM : ConfMenuItemVM
    {
        public MultiLoggerMenuItemVM(UserControl view, ConfigPageMultiloggerIDs aPageID)
           : base(view, (int)aPageID)
        {
        }
    }
}
