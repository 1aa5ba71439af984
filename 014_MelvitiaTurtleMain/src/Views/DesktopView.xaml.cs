/*
 * Builds the desktop surface from its XAML, then sets its data context to whatever
 * DesktopViewModelContainer.Instance returns, which every binding in the view resolves against.
 */
namespace Melvitia.Turtle.Main.Views
{
    using Containers;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DesktopView.xaml
    /// </summary>
    public partial class DesktopView : UserControl
    {
        #region Constructor
        public DesktopView()
        {
            this.InitializeComponent();
            this.DataContext = DesktopViewModelContainer.Instance;
        }
#endregion
    }
}
