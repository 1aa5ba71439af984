/*
 * Backs the program-settings general page: the version, the data folder and how its subfolders
 * are named, the notification time, the display's refresh and graph range and the configuration
 * edit mode's timeouts and question; the constructor just builds the tree declared in the XAML.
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
