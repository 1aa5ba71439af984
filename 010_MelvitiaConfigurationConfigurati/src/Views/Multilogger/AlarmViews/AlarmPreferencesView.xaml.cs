using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.AlarmViews
{
	/// <summary>
	///     Interaction logic for AlarmPreferencesView.xaml
	/// </summary>
	public partial class AlarmPreferencesView : UserControl
	{
		public AlarmPreferencesView()
			=> this.InitializeComponent();
	}
}
