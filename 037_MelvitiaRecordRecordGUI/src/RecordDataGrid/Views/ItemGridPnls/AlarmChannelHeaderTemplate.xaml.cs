/*
 * WPF user control code-behind; its constructor only calls InitializeComponent to load the content
 * declared in markup.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.Views.ItemGridPnls
{
    /// <summary>
    /// Interaction logic for AlarmChannelHeaderTemplate.xaml
    /// </summary>
    public partial class AlarmChannelHeaderTemplate : UserControl
    {
        public AlarmChannelHeaderTemplate()
        {
            InitializeComponent();
        }
    }
}
