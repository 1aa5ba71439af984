/*
 * The licence on the desktop (DesktopViewModel.Licence): the module's state, the online activation wizard,
 * the offline activation wizard and the module's deactivation.
 */
namespace Melvitia.Turtle.Main.Views.LicenceViews
{
    using System.Windows.Controls;

    public partial class LicencePnl : UserControl
    {
        public LicencePnl() => this.InitializeComponent();
    }
}
