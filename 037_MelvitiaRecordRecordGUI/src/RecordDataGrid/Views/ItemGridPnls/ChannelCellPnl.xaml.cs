/*
 * Code-behind whose constructor only runs InitializeComponent, building this WPF control from its
 * paired XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.Views.ItemGridPnls
{
    /// <summary>
    /// Interaction logic for ChannelCellPnl.xaml
    /// </summary>
    public partial class ChannelCellPnl : UserControl
    {
        public ChannelCellPnl()
        {
            InitializeComponent();
        }
    }
}
