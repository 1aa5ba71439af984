using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Melvitia.Configuration.ConfigurationGUI.Views.LoraSensor.ChannelViews.ChannelViewParts
{
	/// <summary>
	///     Interaction logic for ChannelEditPnl.xaml
	/// </summary>
	public partial class ChannelEditPnl : UserControl
	{
		public ChannelEditPnl() => this.InitializeComponent();
		
		private  void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex("^[0-9.,-]+$"); //regex that matches allowed text
			e.Handled = !regex.IsMatch(e.Text);
		}
	} 
}
