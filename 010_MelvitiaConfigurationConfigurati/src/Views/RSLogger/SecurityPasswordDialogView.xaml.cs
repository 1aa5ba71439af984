/*
 * WPF user control code-behind whose constructor only builds the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.RSLogger
{
  public partial class SecurityPasswordDialogView : UserControl
  {
    public SecurityPasswordDialogView()
    {
      // Loads the XAML markup; until this runs, the control has no content and named elements are
      // null.
      InitializeComponent();
    }
  }
}
