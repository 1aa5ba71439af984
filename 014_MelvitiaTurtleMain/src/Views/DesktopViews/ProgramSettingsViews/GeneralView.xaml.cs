/*
 * Backs the program-settings general page, which only shows the bound Version text; the
 * constructor just builds the tree declared in the XAML.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GeneralView.xaml
    /// </summary>
    public partial class GeneralView 
        : UserControl
    {
        #region Constructor
        public GeneralView() => this.InitializeComponent();

        #endregion

    }
}
