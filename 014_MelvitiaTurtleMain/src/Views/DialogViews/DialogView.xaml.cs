/*
 * Loads the shared dialog frame of top bar, client view and button panel; BlockingDialogView
 * derives from it and adds its data context.
 */
namespace Melvitia.Turtle.Main.Views.DialogViews
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DialogView.xaml
    /// </summary>
    public partial class DialogView : UserControl
    {
        #region Constructor
        public DialogView() => this.InitializeComponent();

        #endregion
    }
}
