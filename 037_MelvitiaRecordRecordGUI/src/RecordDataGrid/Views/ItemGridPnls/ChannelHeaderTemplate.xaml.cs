/*
 * WPF user control; the constructor just calls InitializeComponent, which loads everything
 * declared in the XAML file.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.Views.ItemGridPnls
{
    /// <summary>
    /// Interaction logic for ChannelHeaderTemplate.xaml
    /// </summary>
    public partial class ChannelHeaderTemplate : UserControl
    {
        public ChannelHeaderTemplate()
        {
            InitializeComponent();
        }
    }
}
