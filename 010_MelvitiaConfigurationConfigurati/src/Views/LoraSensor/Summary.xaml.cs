/*
 * Builds the XAML-defined control and scrolls its ScrollViewer itself on the mouse wheel.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor
{
	/// <summary>
	///     Interaction logic for Summary.xaml
	/// </summary>
	public partial class Summary : UserControl
	{
		public Summary()
		{
			this.InitializeComponent();
		}

		private void svTest_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			var scv = (ScrollViewer)sender;
			// A positive Delta (wheel up) lowers the offset, so one 120-unit notch moves the view
			// 120 units up.
			scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
			e.Handled = true;
		}
	}
}
