/*
 * Attached properties that let XAML bind an ICommand to a left mouse click on any UIElement,
 * passing a ConfigPageMultiloggerIDs value as the command parameter. Setting MouseClickCommand triggers
 * MouseClickChanged, which subscribes or unsubscribes one shared static handler. When the left
 * button is released, the handler reads both properties from the clicked element and executes the
 * command.
 */
using System.Windows;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    class CommandProvider
    {
        public static DependencyProperty MouseClickCommandProperty =
            DependencyProperty.RegisterAttached("MouseClickCommand",
                                                typeof(ICommand),
                                                typeof(CommandProvider),
                                                new FrameworkPropertyMetadata(
                                                   new PropertyChangedCallback(MouseClickChanged)));

        /// <summary>
        /// Elements without a CommandParameter pass ConfigPageMultiloggerIDs.unknown to the command.
        /// </summary>
        public static DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter",
                                                typeof(ConfigPageMultiloggerIDs),
                                                typeof(CommandProvider),
                                                new FrameworkPropertyMetadata(ConfigPageMultiloggerIDs.unknown));



        public static void SetMouseClickCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(MouseClickCommandProperty, value);
        }

        public static ICommand GetMouseClickCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(MouseClickCommandProperty);
        }

        static void MouseClickChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = target as UIElement;
            if (element != null)
            {
                // Only null-to-command and command-to-null changes touch the subscription, so
                // swapping one command for another keeps a single handler, which reads the current
                // command at click time. Non-UIElement targets store the value but never get a
                // handler.
                if ((e.NewValue != null) && (e.OldValue == null))
                {
                    element.MouseLeftButtonUp += MouseClickHandler;
                }
                else if ((e.NewValue == null) && (e.OldValue != null))
                {
                    element.MouseLeftButtonUp -= MouseClickHandler;
                }
            }
        }

        /// <summary>
        /// Delegate parameter variance allows this method to take MouseEventArgs instead of
        /// MouseButtonEventArgs, so it can attach to MouseLeftButtonUp.
        /// </summary>
        static void MouseClickHandler(object sender, System.Windows.Input.MouseEventArgs e)
        {
            UIElement element = sender as UIElement;
            ICommand command = (ICommand)element.GetValue(MouseClickCommandProperty);

            command.Execute(element.GetValue(CommandParameterProperty));
        }

        public static void SetCommandParameter(DependencyObject target, ConfigPageMultiloggerIDs value)
        {
            target.SetValue(CommandParameterProperty, value);
        }

        public static ConfigPageMultiloggerIDs GetCommandParameter(DependencyObject target)
        {
            return (ConfigPageMultiloggerIDs)target.GetValue(CommandParameterProperty);
        }
    }
}
