/*
 * Code-behind for the filter panel; it only loads the control's XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.Views

{
    /// <summary>
    /// Interaction logic for FilterView.xaml
    /// </summary>
    public partial class FilterView : UserControl
    {
        public FilterView()
        {
            InitializeComponent();
        }
    }
}
