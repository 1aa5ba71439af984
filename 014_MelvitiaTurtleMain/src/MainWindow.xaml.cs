/*
 * The main window: the desktop and, over it, the blocking dialog (shown while its view model is visible).
 * Its place and size are kept in the user settings (WindowOptions).
 */
namespace Melvitia.Turtle.Main
{
    using System.ComponentModel;
    using System.Windows;
    using Melvitia.Turtle.Main.Containers;
    using Melvitia.Turtle.Main.Models;

    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
            this.Title = TurtleConsts.Instance.AppNameLong;

            WindowSettings ws = Properties.Settings.Default.WindowOptions;
            // With no stored WindowOptions, the place and size set in the XAML stay.
            if (ws != null)
            {
                this.Top = ws.Top;
                this.Left = ws.Left;
                this.Width = ws.Width;
                this.Height = ws.Height;
                // Maximized is applied after the bounds, so restoring the window returns it to the
                // stored size.
                if (ws.Maximized) this.WindowState = WindowState.Maximized;
            }

            // Starts hidden; after this only the IsVisible notification of the shared dialog view
            // model toggles it, so the view follows Show.
            this.blockingDialog.Visibility = Visibility.Collapsed;
            BlockingDialogViewModelContainer.Instance.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "IsVisible")
                    this.blockingDialog.Visibility = BlockingDialogViewModelContainer.Instance.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            };
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // RestoreBounds gives the normal-state place and size even while maximized or
            // minimized, so the next start restores a usable window. This method only assigns the
            // setting value.
            Properties.Settings.Default.WindowOptions = new WindowSettings
            {
                Top = this.RestoreBounds.Top,
                Left = this.RestoreBounds.Left,
                Width = this.RestoreBounds.Width,
                Height = this.RestoreBounds.Height,
                Maximized = this.WindowState == WindowState.Maximized
            };
            base.OnClosing(e);
        }
    }
}
