/*
 * Code-behind for a user control that exposes five dependency properties, a title, a button
 * caption and three image sources, so the control's XAML and its host can bind them. Each property
 * is registered to bind two-way by default, and each CLR wrapper only forwards to GetValue and
 * SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    /// <summary>
    /// Interaction logic for ActionControlView.xaml
    /// </summary>
    public partial class ActionControlView : UserControl
    {

        public ActionControlView()
        {
            // Loads the compiled XAML; named elements and their bindings exist only after this
            // call returns.
            InitializeComponent();
        }

        /// <summary>
        /// Registered to bind two-way by default, so a binding on Title with no Mode set also
        /// writes edits back to its source; the default is an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ActionControlView), new FrameworkPropertyMetadata()
        {
            BindsTwoWayByDefault = true,
            DefaultValue = string.Empty
        });
        public string Title
        {
            // WPF bindings and styles read and write the registered property directly and skip
            // this wrapper, so any logic added to the getter or setter would not run for them.
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.Register("ButtonText", typeof(string), typeof(ActionControlView), new FrameworkPropertyMetadata()
        {
            BindsTwoWayByDefault = true,
            DefaultValue = string.Empty
        });
        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        /// <summary>
        /// The three image properties are typed as ImageSource and default to null, so any bitmap
        /// or drawing image can be bound to each of them.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(System.Windows.Media.ImageSource), typeof(ActionControlView), new FrameworkPropertyMetadata()
        {
            BindsTwoWayByDefault = true,
            DefaultValue = null
        });
        public System.Windows.Media.ImageSource ImageSource
        {
            get { return (System.Windows.Media.ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public static readonly DependencyProperty ImageSourceHoverProperty = DependencyProperty.Register("ImageSourceHover", typeof(System.Windows.Media.ImageSource), typeof(ActionControlView), new FrameworkPropertyMetadata()
        {
            BindsTwoWayByDefault = true,
            DefaultValue = null
        });
        public System.Windows.Media.ImageSource ImageSourceHover
        {
            get { return (System.Windows.Media.ImageSource)GetValue(ImageSourceHoverProperty); }
            set { SetValue(ImageSourceHoverProperty, value); }
        }

        public static readonly DependencyProperty ImageSourceDisabledProperty = DependencyProperty.Register("ImageSourceDisabled", typeof(System.Windows.Media.ImageSource), typeof(ActionControlView), new FrameworkPropertyMetadata()
        {
            BindsTwoWayByDefault = true,
            DefaultValue = null
        });
        public System.Windows.Media.ImageSource ImageSourceDisabled
        {
            get { return (System.Windows.Media.ImageSource)GetValue(ImageSourceDisabledProperty); }
            set { SetValue(ImageSourceDisabledProperty, value); }
        }
    }
}
