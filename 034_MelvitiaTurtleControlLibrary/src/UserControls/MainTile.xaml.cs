/*
 * Backs a clickable tile. Title, description, three image sources, an optional extra element and a
 * command with its parameter are all stored as dependency properties for binding. The constructor
 * subscribes a handler, so releasing the left mouse button over the tile executes Command with
 * CommandParameter when a command is set. Nothing in this class chooses between the normal, hover
 * and disabled images.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Melvitia.Turtle.ControlLibrary.UserControls
{
    /// <summary>
    /// Interakční logika pro MainTile.xaml
    /// </summary>
    public partial class MainTile : UserControl
    {
        public MainTile()
        {
            InitializeComponent();
            // The handler is attached to the tile itself, so releases over child elements bubble
            // up to it, unless a child marks the event handled, as buttons do.
            this.MouseLeftButtonUp += MainTile_MouseLeftButtonUp;
        }

        /// <summary>
        /// Both properties are read at release time, so the latest bound values are used.
        /// </summary>
        private void MainTile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only null is checked before Execute, so the parameter is passed as it stands, even
            // when it is null.
            if (Command != null)
            {
                Command.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Title and Desc default to string.Empty, so text bound to them starts blank rather than
        /// null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(MainTile), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = string.Empty });
        public static readonly DependencyProperty DescProperty = DependencyProperty.Register("Desc", typeof(string), typeof(MainTile), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = string.Empty });
        /// <summary>
        /// The three image properties default to null, so a tile shows no image until one is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty ImageSourceHoverProperty = DependencyProperty.Register("ImageSourceHover", typeof(ImageSource), typeof(MainTile), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = null });
        public static readonly DependencyProperty ImageSourceDisabledProperty = DependencyProperty.Register("ImageSourceDisabled", typeof(ImageSource), typeof(MainTile), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = null });
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(MainTile), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = null });
        /// <summary>
        /// Takes any element the caller supplies, and defaults to null.
        /// </summary>
        public static readonly DependencyProperty ExtraContentProperty = DependencyProperty.Register("ExtraContent", typeof(FrameworkElement), typeof(MainTile), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = null });
        /// <summary>
        /// UIPropertyMetadata carries no BindsTwoWayByDefault flag, so Command and CommandParameter
        /// bind one-way by default, unlike the other tile properties. No change callback is
        /// registered.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(MainTile), new UIPropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(MainTile), new UIPropertyMetadata(null));

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }
        public string Desc
        {
            get
            {
                return (string)GetValue(DescProperty);
            }
            set
            {
                SetValue(DescProperty, value);
            }
        }
        
        public ImageSource ImageSourceHover
        {
            get
            {
                return (ImageSource)GetValue(ImageSourceHoverProperty);
            }
            set
            {
                SetValue(ImageSourceHoverProperty, value);
            }
        }

        public ImageSource ImageSourceDisabled
        {
            get
            {
                return (ImageSource)GetValue(ImageSourceDisabledProperty);
            }
            set
            {
                SetValue(ImageSourceDisabledProperty, value);
            }
        }
                
        public ImageSource ImageSource
        {
            get
            {
                return (ImageSource)GetValue(ImageSourceProperty);
            }
            set
            {
                SetValue(ImageSourceProperty, value);
            }
        }

        public FrameworkElement ExtraContent
        {
            get
            {
                return (FrameworkElement)GetValue(ExtraContentProperty);
            }
            set
            {
                SetValue(ExtraContentProperty, value);
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// Typed object so any value, null included, can be handed to the command.
        /// </summary>
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }
    }
}
