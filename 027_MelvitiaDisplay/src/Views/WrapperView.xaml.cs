/*
 * Code-behind for the wrapper view, whose markup holds an empty grid; the constructor only loads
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
