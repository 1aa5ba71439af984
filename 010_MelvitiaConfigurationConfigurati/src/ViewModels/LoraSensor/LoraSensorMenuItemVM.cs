/*
 * Pairs a view with a ConfigPageLoraSensorIDs value. The value is stored as an int, the same int
 * that SummaryViewModel passes to FindAndShowMenuItem.
 */
using Melvitia.Configuration.ConfigurationGUI.UserControls;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.GUICompoment.GUICompomentBasic.Menu;
using Melvitia.GUICompoment.MVVMCommon;
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor
{
    public class LoraSensorMenuItemVM : ConfMenuItemVM
    {
        public LoraSensorMenuItemVM(UserControl view, ConfigPageLoraSensorIDs aPageID)
            : base(view, (int)aPageID)
        {
        }
    }
}
