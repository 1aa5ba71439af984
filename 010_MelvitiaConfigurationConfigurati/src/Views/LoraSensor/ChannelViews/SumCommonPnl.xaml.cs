using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor.ChannelViews
{
	/// <summary>
	/// Interaction logic for SumCommonPnl.xaml
	/// </summary>
	public partial class SumCommonPnl : UserControl
	{
		public SumCommonPnl()
		{
			InitializeComponent();
		}
	}
}
