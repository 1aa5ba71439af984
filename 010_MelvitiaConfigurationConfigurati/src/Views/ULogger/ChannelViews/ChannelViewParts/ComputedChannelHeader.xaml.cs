/*
 * Code-behind for a WPF user control that builds its XAML-defined layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.ChannelViews.ChannelViewParts
{
    /// <summary>
    /// Interaction logic for ComputedChannelHeader.xaml
    /// </summary>
    public partial class ComputedChannelHeader : UserControl
    {
        public ComputedChannelHeader()
        {
            // Without this generated call, the control's XAML content is never loaded.
            InitializeComponent();
        }
    }
}
