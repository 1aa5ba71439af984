/*
 * Lets the user recolour the chart series bound as this control's data context through a Windows
 * Forms colour dialog. The button in the markup calls ChangeColor, which copies the series colour
 * into the dialog and writes the picked colour back only if the dialog returns OK.
 */
using System.Windows;
using System.Windows.Controls;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using System.Windows.Media;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.Views.Graphs
{
    /// <summary>
    /// Interaction logic for SeriesColorPicker.xaml
    /// </summary>
    public partial class SeriesColorPicker : UserControl
    {
        public SeriesColorPicker()
        {
            InitializeComponent();
        }

        private void ChangeColor(object sender, RoutedEventArgs e)
        {
            // Any data context that is not a series, including none, makes the click do nothing.
            if (DataContext == null || !(DataContext is IRenderableSeries))
            {
                return;
            }

            IRenderableSeries renderableSeries = DataContext as IRenderableSeries;

            Color mediaColor = renderableSeries.SeriesColor;

            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();

            // The two colour types differ (WPF media versus System.Drawing), so the four channels
            // are copied one at a time in both directions.
            colorDialog.Color = System.Drawing.Color.FromArgb(mediaColor.A, mediaColor.R, mediaColor.G, mediaColor.B);

            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Cancelling leaves the series colour as it was.
                renderableSeries.SeriesColor = Color.FromArgb(colorDialog.Color.A, colorDialog.Color.R, colorDialog.Color.G, colorDialog.Color.B);
            }
        }
    }
}
