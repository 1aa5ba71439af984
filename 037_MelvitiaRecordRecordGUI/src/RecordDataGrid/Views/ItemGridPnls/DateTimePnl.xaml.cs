/*
 * WPF code-behind; construction only loads the control's XAML content through InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.Views.ItemGridPnls
{
    /// <summary>
    /// Interaction logic for DateTimePnl.xaml
    /// </summary>
    public partial class DateTimePnl : UserControl
    {
        public DateTimePnl()
        {
            InitializeComponent();
        }
    }
}
