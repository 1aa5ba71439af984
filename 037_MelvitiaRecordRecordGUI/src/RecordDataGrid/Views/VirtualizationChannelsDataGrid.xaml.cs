/*
 * Code-behind for a control that pairs a filter panel with a RecordDataGrid. The constructor
 * builds a vertical blue gradient for the grid headers, gives the filter its view model, and shows
 * the first model. ShowData can then be called again with a new model; it replaces the old grid
 * with a freshly rendered one that uses the gradient header and white header text.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.Views
{
    /// <summary>
    /// Логика взаимодействия для VirtualizationChannelsDataGrid.xaml
    /// </summary>
    public partial class VirtualizationChannelsDataGrid : UserControl
    {
        public VirtualizationChannelsDataGrid(CommonModel virtualizationChannelsData, FilterViewModel filterViewModel)
        {
            InitializeComponent();

            // Start and end points of (0,0) and (0,1) make the gradient run vertically.
            LinearGradientBrush header = new LinearGradientBrush();
            header.StartPoint = new Point(0, 0);
            header.EndPoint = new Point(0, 1);
            header.GradientStops.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#ff0F5495"), 0.0));
            header.GradientStops.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#ff04396B"), 1));

            // This must be assigned before ShowData, which reads it for the header background.
            this.header = header;
            filter.DataContext = filterViewModel;
            ShowData(virtualizationChannelsData);
        }

        private LinearGradientBrush header;
        private RecordDataGrid data;

        /// <summary>
        /// Shows the rows of the table model (again after a filter was applied).
        /// </summary>
        public void ShowData(CommonModel virtualizationChannelsData)
        {
            // Removes only the previous grid, so the other children of grd stay in place.
            if (data != null)
                grd.Children.Remove(data);

            data = new RecordDataGrid(virtualizationChannelsData) { HeaderBackground = header, HeaderForeground = Brushes.White };
            data.Render();

            grd.Children.Add(data);
        }
    }
}
