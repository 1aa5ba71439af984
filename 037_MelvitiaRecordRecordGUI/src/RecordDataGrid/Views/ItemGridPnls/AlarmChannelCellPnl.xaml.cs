/*
 * WPF code-behind: the constructor does nothing but InitializeComponent, which builds the control
 * from its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.Views.ItemGridPnls
{
    /// <summary>
    /// Interaction logic for AlarmChannelCellPnl.xaml
    /// </summary>
    public partial class AlarmChannelCellPnl : UserControl
    {
        public AlarmChannelCellPnl()
        {
            InitializeComponent();
        }
    }
}
