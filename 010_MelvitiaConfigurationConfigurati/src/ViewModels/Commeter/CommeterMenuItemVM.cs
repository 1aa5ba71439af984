/*
 * Ties a Commeter page view to its page ID, which the base class receives as an int.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    public class CommeterMenuItemVM : ConfMenuItemVM
    {
        public CommeterMenuItemVM(UserControl view, ConfigPageCommeterIDs aPageID) : base(view, (int)aPageID) { }
    }
}
