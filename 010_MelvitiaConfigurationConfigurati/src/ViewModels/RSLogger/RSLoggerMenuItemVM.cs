/*
 * Menu item for one RSLogger page, keyed by its page ID converted to the base's int.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    public class RSLoggerMenuItemVM : ConfMenuItemVM
    {
        public RSLoggerMenuItemVM(UserControl view, ConfigPageRSLoggerIDs aPageID) : base(view, (int)aPageID) { }
    }
}
