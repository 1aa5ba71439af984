/*
 * Code-behind for a WPF user control; the constructor calls InitializeComponent, which loads the
 * markup, and adds no logic of its own.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor.ChannelViews
{
	/// <summary>
	///     Interaction logic for ChannelSwitchConflictDialogView.xaml
	/// </summary>
	public partial class ChannelSwitchConflictDialogView : UserControl
	{
		public ChannelSwitchConflictDialogView()
		{
			this.InitializeComponent();
		}
	}
}
