/*
 * Holds four dependency properties for the five-dot animation: the dot brush, a size, a byte value
 * and that value's visibility. The class only stores and returns them and runs no logic of its own
 * beyond loading its markup in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Melvitia.Turtle.ControlLibrary.UserControls
{
    /// <summary>
    /// Interaction logic for FivePointsAnimationInCircle.xaml
    /// </summary>
    public partial class FivePointsAnimationInCircle : UserControl
    {
        /// <summary>
        /// Brushes.Blue is a frozen shared brush, so every instance can share this one default.
        /// </summary>
        public static readonly DependencyProperty PointColorProperty = DependencyProperty.Register("PointColor", typeof(Brush), typeof(FivePointsAnimationInCircle), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = Brushes.Blue });
        /// <summary>
        /// The explicit (double) cast matters because WPF rejects a default whose type differs from
        /// the registered type, and a bare literal of another numeric type would fail at
        /// registration.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(double), typeof(FivePointsAnimationInCircle), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = (double)100.0 });
        /// <summary>
        /// Unlike the other three, this property binds one-way by default. Being a byte it only
        /// holds 0 to 255, and the cast keeps the default's type equal to the registered one.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(byte), typeof(FivePointsAnimationInCircle), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = false, DefaultValue = (byte)0 });
        /// <summary>
        /// Hidden, unlike Collapsed, keeps the value's layout space while it is not shown, so the
        /// value stays invisible until a caller sets Visible.
        /// </summary>
        public static readonly DependencyProperty ValueVisibilityProperty = DependencyProperty.Register("ValueVisibility", typeof(Visibility), typeof(FivePointsAnimationInCircle), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = Visibility.Hidden });

        public FivePointsAnimationInCircle()
        {
            InitializeComponent();
        }

        public Brush PointColor
        {
            get
            {
                return (Brush)GetValue(PointColorProperty);
            }
            set
            {
                SetValue(PointColorProperty, value);
            }
        }

        public double Size
        {
            get
            {
                return (double)GetValue(SizeProperty);
            }
            set
            {
                SetValue(SizeProperty, value);
            }
        }

        public byte Value
        {
            get
            {
                return (byte)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public Visibility ValueVisibility
        {
            get
            {
                return (Visibility)GetValue(ValueVisibilityProperty);
            }
            set
            {
                SetValue(ValueVisibilityProperty, value);
            }
        }
    }
}
