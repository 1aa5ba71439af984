using System.Windows.Controls;

namespace Melvitia.Display.Views.MultiLogger
{
    /// <summary>
    /// Interaction logic for MinMaxValuesView.xaml
    /// </summary>
    public partial class MinMaxValuesView : UserControl
    {
        public MinMaxValuesView()
        {
            InitializeComponent();
        }
    }
}
