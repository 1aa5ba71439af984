namespace Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ErrorTablePnl.xaml
    /// </summary>
    public partial class ErrorTablePnl : UserControl
    {
        /// <summary>
        /// a constructor to initialize components
        /// </summary>
        public ErrorTablePnl()
        {
            this.InitializeComponent();
        }
    }
}
