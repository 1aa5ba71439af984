/*
 * Code-behind whose constructor only loads the control's XAML-defined layout, with no logic of its
 * own.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.AlarmViews
{
	/// <summary>
	///     Interaction logic for AlarmMemoryOccupation.xaml
	/// </summary>
	public partial class AlarmMemoryOccupation : UserControl
	{
		public AlarmMemoryOccupation()
		{
			this.InitializeComponent();
		}
	}
}
