using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor.ChannelViews
{
	/// <summary>
	///     Interaction logic for CommonChannelPnl.xaml
	/// </summary>
	public partial class CommonChannelPnl : UserControl
	{
		public CommonChannelPnl()
		{
			this.InitializeComponent();
		}
	}
}
