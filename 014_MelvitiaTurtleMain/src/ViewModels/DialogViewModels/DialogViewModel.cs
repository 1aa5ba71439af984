/*
 * Models overlay dialogs. A base dialog holds a title, a message, an optional extra panel and a
 * button collection, and builds in code the three WPF elements that show them, bound back to
 * itself. DesktopDialogViewModel fills the buttons for a given mode, and each button hides the
 * dialog before running its optional action. The views are built through the application
 * dispatcher, so a dialog can be constructed off the UI thread.
 */
#region Using directives

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

#endregion Using directives

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    public enum DialogModeEnum
    {
        Ok,
        YesNo,
        YesNoCancel
    }

    public enum DialegResultEnum
    {
        Yes,
        No
    }

    /// <summary>A button of a dialog</summary>
    public class DialogButtonViewModel : ViewModelBase
    {
        /// <summary>
        /// The action is wrapped in a RelayCommand. Buttons in ButtonPanel bind to it through
        /// ButtonCommand and use Text as their content.
        /// </summary>
        public DialogButtonViewModel(string text, Action<object> action)
        {
            this.Text = text;
            this.ButtonCommand = new RelayCommand(action);
        }

        public string Text { get; private set; }

        public RelayCommand ButtonCommand { get; private set; }
    }

    /// <summary>
    /// A dialog shown over a tab or the desktop: a top bar with the title, the message (and a panel of its
    /// own) and a row of buttons. The three parts are the views DialogView shows.
    /// </summary>
    public class DialogViewModel : ViewModelBase
    {
        private string title;
        public string Title
        {
            get { return this.title; }
            set { this.title = value; this.OnPropertyChanged("Title"); }
        }

        private string message;
        public string Message
        {
            get { return this.message; }
            set { this.message = value; this.OnPropertyChanged("Message"); }
        }

        private bool isVisible;
        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; this.OnPropertyChanged("IsVisible"); }
        }

        private UserControl messageContent;
        /// <summary>A panel of the dialog's own under the message</summary>
        public UserControl MessageContent
        {
            get { return this.messageContent; }
            // The panel's DataContext is set to this dialog so its bindings reach the dialog's
            // properties; a null value just empties the panel.
            set { this.messageContent = value; if (value != null) value.DataContext = this; this.OnPropertyChanged("MessageContent"); }
        }

        public ObservableCollection<DialogButtonViewModel> Buttons { get; private set; }

        /// <summary>
        /// All three are null when there is no Application, because BuildViews runs only then.
        /// </summary>
        public FrameworkElement TopBar { get; private set; }
        public FrameworkElement ClientView { get; private set; }
        public FrameworkElement ButtonPanel { get; private set; }

        public DialogViewModel(string title, string message)
        {
            this.title = title;
            this.message = message;
            this.Buttons = new ObservableCollection<DialogButtonViewModel>();
            // Invoke runs synchronously on the UI thread, so the views exist by the time the
            // constructor returns.
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(new Action(this.BuildViews));
        }

        /// <summary>Clears the buttons and shows the dialog</summary>
        public void InitNewDialog()
        {
            // Buttons is bound to an ItemsControl, so it is cleared on the dispatcher thread when
            // an Application exists. Then IsVisible shows the dialog.
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(new Action(() => this.Buttons.Clear()));
            else
                this.Buttons.Clear();
            this.IsVisible = true;
        }

        private void BuildViews()
        {
            var titleText = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(8) };
            // Each binding names this dialog as its Source, so the elements work under whatever
            // DataContext they are placed in.
            titleText.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = this });
            this.TopBar = titleText;

            var messageText = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };
            messageText.SetBinding(TextBlock.TextProperty, new Binding("Message") { Source = this });
            var content = new ContentControl();
            content.SetBinding(ContentControl.ContentProperty, new Binding("MessageContent") { Source = this });
            var client = new StackPanel();
            client.Children.Add(messageText);
            client.Children.Add(content);
            this.ClientView = client;

            // In this template each button binds Text and ButtonCommand against its item, a
            // DialogButtonViewModel, which the ItemsControl sets as the button's DataContext. The
            // panel lays the buttons out horizontally and aligns them right.
            var buttonFactory = new FrameworkElementFactory(typeof(Button));
            buttonFactory.SetBinding(ContentControl.ContentProperty, new Binding("Text"));
            buttonFactory.SetBinding(Button.CommandProperty, new Binding("ButtonCommand"));
            buttonFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4));
            var panelFactory = new FrameworkElementFactory(typeof(StackPanel));
            panelFactory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var buttons = new ItemsControl
            {
                ItemTemplate = new DataTemplate { VisualTree = buttonFactory },
                ItemsPanel = new ItemsPanelTemplate(panelFactory),
                HorizontalAlignment = HorizontalAlignment.Right
            };
            buttons.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Buttons") { Source = this });
            this.ButtonPanel = buttons;
        }
    }

    /// <summary>A dialog of the desktop with Ok, Yes/No or Yes/No/Cancel buttons</summary>
    public class DesktopDialogViewModel : DialogViewModel
    {
        public DesktopDialogViewModel(DialogModeEnum mode, string title, string message)
            : this(mode, title, message, null, null, null)
        {
        }

        public DesktopDialogViewModel(DialogModeEnum mode, string title, string message, Action<object> yesAction, Action<object> noAction)
            : this(mode, title, message, yesAction, noAction, null)
        {
        }

        public DesktopDialogViewModel(DialogModeEnum mode, string title, string message, Action<object> yesAction, Action<object> noAction, Action<object> cancelAction)
            : base(title, message)
        {
            // InitNewDialog runs before any button is added. Calling it afterwards would clear
            // these buttons.
            this.InitNewDialog();
            switch (mode)
            {
                case DialogModeEnum.Ok:
                    // Ok mode uses yesAction for its single button and ignores noAction and
                    // cancelAction.
                    this.Buttons.Add(new DialogButtonViewModel("Ok", o => { this.IsVisible = false; if (yesAction != null) yesAction(o); }));
                    break;
                // YesNo and YesNoCancel share this branch, and only YesNoCancel appends Cancel,
                // giving two or three buttons. Every button first sets IsVisible to false, so the
                // dialog closes even when its action is null.
                default:
                    this.Buttons.Add(new DialogButtonViewModel("Yes", o => { this.IsVisible = false; if (yesAction != null) yesAction(o); }));
                    this.Buttons.Add(new DialogButtonViewModel("No", o => { this.IsVisible = false; if (noAction != null) noAction(o); }));
                    if (mode == DialogModeEnum.YesNoCancel)
                        this.Buttons.Add(new DialogButtonViewModel("Cancel", o => { this.IsVisible = false; if (cancelAction != null) cancelAction(o); }));
                    break;
            }
        }
    }
}
