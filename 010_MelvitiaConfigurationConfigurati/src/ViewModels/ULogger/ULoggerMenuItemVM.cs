/*
 * Menu item for a ULogger page; the page ID enum is passed to the base item as an int.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    public class ULoggerMenuItemVM : ConfMenuItemVM
    {
        public ULoggerMenuItemVM(UserControl view, ConfigPageULoggerIDs aPageID) : base(view, (int)aPageID) { }
    }
}
