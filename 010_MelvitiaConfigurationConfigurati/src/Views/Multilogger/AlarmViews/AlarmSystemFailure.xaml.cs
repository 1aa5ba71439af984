using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.AlarmViews
{
	/// <summary>
	///     Interaction logic for AlarmSystemFailure.xaml
	/// </summary>
	public partial class AlarmSystemFailure : UserControl
	{
		public AlarmSystemFailure()
		{
			this.InitializeComponent();
		}
	}
}
