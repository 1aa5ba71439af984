using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor
{
	/// <summary>
	///     Interaction logic for GeneralInformationPnl.xaml
	/// </summary>
	public partial class GeneralInformationPnl : UserControl
	{
		public GeneralInformationPnl()
		{
			this.InitializeComponent();
		}
	}
}
