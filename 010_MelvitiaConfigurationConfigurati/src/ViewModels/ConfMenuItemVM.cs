/*
 * Extends the menu item view model with an integer page ID that is set once at construction and
 * used to find pages by number.
 */
using Melvitia.GUICompoment.GUICompomentBasic.Menu;
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public abstract class ConfMenuItemVM : MenuItemViewModel
    {
        public int PageID { get; private set; }

        public ConfMenuItemVM(UserControl view, int aPageID)
            : base(view)
        {
            PageID = aPageID;
        }
    }
}
