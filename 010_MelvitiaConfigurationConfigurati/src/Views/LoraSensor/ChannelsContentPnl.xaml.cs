using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor
{
	/// <summary>
	///     Interaction logic for ChannelsContentPnl.xaml
	/// </summary>
	public partial class ChannelsContentPnl : UserControl
	{
		public ChannelsContentPnl()
		{
			this.InitializeComponent();
		}
	}
}
