/*
 * Code-behind for a progress display laid out in markup; the constructor only loads that layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.ControlLibrary.UserControls {
    /// <summary>
    /// Logique d'interaction pour ActionState.xaml
    /// </summary>
    public partial class ActionState : UserControl {
        
        public ActionState() {
            InitializeComponent();
        }

    }
}
