using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.EthernetViews
{
	/// <summary>
	///     Lógica interna para EthernetWeb.xaml.
	/// </summary>
	public partial class EthernetWeb : UserControl
	{
		public EthernetWeb()
		{
			this.InitializeComponent();
		}
	}
}
