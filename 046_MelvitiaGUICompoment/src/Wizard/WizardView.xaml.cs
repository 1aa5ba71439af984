using System.Windows.Controls;

namespace Melvitia.GUICompoment.Wizard
{
	/// <summary>
	/// Shows the current page of the WizardViewModel it gets as DataContext, with its Back, Next
	/// and Finish buttons.
	/// </summary>
	public partial class WizardView : UserControl
	{
		public WizardView()
		{
			InitializeComponent();
		}
	}
}
