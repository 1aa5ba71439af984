/*
 * The online activation wizard of a LicenceViewModel (its ActivateWiz pages: licence key, agreement, result);
 * shown in the desktop's licence panel and, for StartLicenceWindowActWizVM, in the start licence window.
 */
namespace Melvitia.Turtle.Main.Views.LicenceViews
{
    using System.Windows.Controls;

    public partial class ActivateWizPnl : UserControl
    {
        public ActivateWizPnl() => this.InitializeComponent();
    }
}
