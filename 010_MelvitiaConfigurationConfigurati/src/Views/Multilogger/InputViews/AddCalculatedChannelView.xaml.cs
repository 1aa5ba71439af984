/*
 * Code-behind for a WPF user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.InputViews
{
    public partial class AddCalculatedChannelView : UserControl
    {
        public AddCalculatedChannelView()
        {
            InitializeComponent();
        }
    }
}
