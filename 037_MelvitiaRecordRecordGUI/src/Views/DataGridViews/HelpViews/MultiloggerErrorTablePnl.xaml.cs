/*
 * Code-behind for a WPF user control that adds no behavior beyond loading its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews
{
    /// <summary>
    /// Interaction logic for MultiloggerErrorTablePnl.xaml
    /// </summary>
    public partial class MultiloggerErrorTablePnl : UserControl
    {
        public MultiloggerErrorTablePnl()
        {
            InitializeComponent();
        }
    }
}
