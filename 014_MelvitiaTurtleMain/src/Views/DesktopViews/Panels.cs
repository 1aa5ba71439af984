/*
 * Panels the tree items put into their tabs whose XAML is not among the sources: the group name of a new
 * group (RootViewModel.NameOfNewGroup, ConfirmAddGroupCommand, CancelAddGroupCommand) and the home of a
 * custom display.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Builds its layout in code: a caption, the name box, and a row with the add and cancel
    /// buttons. All bindings have no Source, so they resolve against the DataContext the control
    /// inherits.
    /// </summary>
    public class GroupDetailPnl : UserControl
    {
        public GroupDetailPnl()
        {
            var name = new TextBox { Margin = new Thickness(8) };
            // With TwoWay, typed text goes back to NameOfNewGroup. TextBox.Text by default updates
            // its source when the box loses focus, not on each keystroke.
            name.SetBinding(TextBox.TextProperty, new Binding("NameOfNewGroup") { Mode = BindingMode.TwoWay });
            var ok = new Button { Content = "Add group", Margin = new Thickness(8) };
            // A button bound to a command is enabled only while the command's CanExecute returns
            // true.
            ok.SetBinding(Button.CommandProperty, new Binding("ConfirmAddGroupCommand"));
            var cancel = new Button { Content = "Cancel", Margin = new Thickness(8) };
            cancel.SetBinding(Button.CommandProperty, new Binding("CancelAddGroupCommand"));
            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "Name of the group", Margin = new Thickness(8) });
            panel.Children.Add(name);
            panel.Children.Add(buttons);
            // The outer vertical StackPanel puts the caption, the box and the button row one below
            // another.
            this.Content = panel;
        }
    }
}

namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Shows only the data context's Name in bold. TextBlock.Text binds one way, so the panel never
    /// writes Name back.
    /// </summary>
    public class CustomDisplayHomePnl : UserControl
    {
        public CustomDisplayHomePnl()
        {
            var title = new TextBlock { Margin = new Thickness(8), FontWeight = FontWeights.Bold };
            // If the data context has no Name, the binding fails quietly and the text stays empty.
            title.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            this.Content = title;
        }
    }
}
