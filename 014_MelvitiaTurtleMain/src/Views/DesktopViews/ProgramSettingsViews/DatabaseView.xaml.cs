/*
 * The program-settings database page (DatabaseViewModel): the connection, the automatic export and the
 * connection test.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews
{
    using System.Windows.Controls;

    public partial class DatabaseView : UserControl
    {
        public DatabaseView() => this.InitializeComponent();
    }
}
