using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor
{
	/// <summary>
	///     Interaction logic for PreferencesPnl.xaml
	/// </summary>
	public partial class PreferencesPnl : UserControl
	{
		public PreferencesPnl()
		{
			this.InitializeComponent();
		}
	}
}
