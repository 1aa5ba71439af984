/*
 * Code-behind for the RSLogger user control, whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Melvitia.Display.Views.RSLogger
{
    public partial class RSLoggerView : UserControl
    {
        public RSLoggerView()
        {		
            InitializeComponent();
        }
    }
}
