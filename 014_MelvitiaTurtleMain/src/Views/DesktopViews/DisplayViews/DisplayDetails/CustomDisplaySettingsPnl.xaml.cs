/*
 * Backs the custom display settings panel, whose XAML holds an empty grid; the constructor does
 * nothing beyond loading it.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CustomDisplaySettingsPnl.xaml
    /// </summary>
    public partial class CustomDisplaySettingsPnl 
        : UserControl
    {
        #region Constructor
        public CustomDisplaySettingsPnl() => this.InitializeComponent();

        #endregion

    }
}
