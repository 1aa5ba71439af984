/*
 * Backs the program settings: the menu, a TreeView bound to Menu whose items nest through their
 * Children, the selected page beside it and the Apply button; construction only loads the XAML.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView 
        : UserControl
    {
        #region Constructor
        public MainView() => this.InitializeComponent();

        #endregion

    }
}
