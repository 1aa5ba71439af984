/*
 * The panels the dialogs put under their message. Their data context is the dialog's view model.
 */
namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>Asks for the device's PIN (PINDialogViewModel.PIN, IsWrongPIN)</summary>
    public class PINDialogPnl : UserControl
    {
        public PINDialogPnl()
        {
            var box = new TextBox { Margin = new Thickness(8), MaxLength = 5 };
            box.SetBinding(TextBox.TextProperty, new Binding("PIN") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, TargetNullValue = "" });
            var wrong = new TextBlock { Text = "Wrong PIN.", Margin = new Thickness(8) };
            wrong.SetBinding(UIElement.VisibilityProperty, new Binding("IsWrongPIN") { Converter = new BooleanToVisibilityConverter() });
            var panel = new StackPanel();
            panel.Children.Add(box);
            panel.Children.Add(wrong);
            this.Content = panel;
        }
    }

    /// <summary>Counts down the seconds before the edit mode is left (TimeoutDialogViewModel.SecondToLeave)</summary>
    public class TimeoutDialogPnl : UserControl
    {
        public TimeoutDialogPnl()
        {
            var text = new TextBlock { Margin = new Thickness(8) };
            text.SetBinding(TextBlock.TextProperty, new Binding("SecondToLeave") { StringFormat = "Configuration will be left in {0} s." });
            this.Content = text;
        }
    }

    /// <summary>Choice of what happens with the measured values before the configuration is written</summary>
    public class MustDeleteRecordDialogPnl : UserControl
    {
        public MustDeleteRecordDialogPnl()
        {
            this.Content = new TextBlock
            {
                Margin = new Thickness(8),
                TextWrapping = TextWrapping.Wrap,
                Text = "Delete the measured values, or download them into a file first, then write the configuration."
            };
        }
    }
}
