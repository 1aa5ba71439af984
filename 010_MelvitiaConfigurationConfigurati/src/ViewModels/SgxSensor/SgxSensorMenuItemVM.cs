using Melvitia.GUICompoment.GUICompomentBasic.Menu;
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor
{
    /// <summary>
    /// 
    /// View model for the simplest way to work with different main windows
    /// 
    /// </summary>
    public class SgxSensorMenuItemVM : ConfMenuItemVM
    {
        public SgxSensorMenuItemVM(UserControl view, ConfigPageSgxSensorIDs aPageID)
            : base(view, (int)aPageID)
        {

        }
    }
}
