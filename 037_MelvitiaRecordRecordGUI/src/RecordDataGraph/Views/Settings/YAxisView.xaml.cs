using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.Views.Settings
{
    /// <summary>
    /// Interaction logic for YAxisView.xaml
    /// </summary>
    public partial class YAxisView : UserControl
    {
        public YAxisView()
        {
            InitializeComponent();
        }
    }
}
