/*
 * Code-behind for a view that only loads its XAML and has no logic of its own.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    /// <summary>
    /// Interaction logic for ActionList.xaml
    /// </summary>
    public partial class ActionList : UserControl
    {
        public ActionList()
        {
            InitializeComponent();
        }
    }
}
