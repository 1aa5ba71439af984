namespace Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for HelpTablePnl.xaml
    /// </summary>
    public partial class HelpTablePnl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpTablePnl"/> class.
        /// </summary>
        public HelpTablePnl()
        {
            this.InitializeComponent();
        }
    }
}
