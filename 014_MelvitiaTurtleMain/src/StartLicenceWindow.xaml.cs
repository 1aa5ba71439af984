namespace Melvitia.Turtle.Main
{
    using System.Windows;

    /// <summary>The licence window of the start (StartLicenceWindowVM)</summary>
    public partial class StartLicenceWindow : Window
    {
        public StartLicenceWindow()
        {
            this.InitializeComponent();
        }
    }
}
