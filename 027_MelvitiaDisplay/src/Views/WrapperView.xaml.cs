/*
 * Code-behind for the wrapper view, whose markup shows the Content of its WrapperViewModel; the constructor only loads
 * it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Display.Views
{
    /// <summary>
    /// Interaction logic for WrapperView.xaml
    /// </summary>
    public partial class WrapperView : UserControl
    {
        public WrapperView()
        {
            InitializeComponent();
        }
    }
}
