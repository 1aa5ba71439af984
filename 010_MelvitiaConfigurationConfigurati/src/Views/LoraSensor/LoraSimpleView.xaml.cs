using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor
{
	/// <summary>
	///     Interaction logic for LoraSimpleView.xaml
	/// </summary>
	public partial class LoraSimpleView : UserControl
	{
		public LoraSimpleView()
		{
			this.InitializeComponent();
		}
	}
}
