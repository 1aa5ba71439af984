/*
 * Turns a bound DateTime into rotation angles for three clock hands. Setting Time, by binding or
 * code, fires the static callback, which forwards to the instance handler, which queues the angle
 * update on the control's dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Melvitia.Turtle.ControlLibrary.UserControls
{
    /// <summary>
    /// Interakční logika pro Clock.xaml
    /// </summary>
    public partial class Clock : UserControl
    {
        /// <summary>
        /// DateTime.Now is read once, when the property is registered; a default value does not
        /// fire the change callback, so the hands keep their markup angles until Time is first set.
        /// </summary>
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(DateTime), typeof(Clock), new FrameworkPropertyMetadata(DateTime.Now, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, timeChangedStatic));
        
        private static void timeChangedStatic(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Clock).timeChanged(d, e);
        }

        public DateTime Time
        {
            get 
            {
                return (DateTime)GetValue(TimeProperty);
            }
            set
            {
                SetValue(TimeProperty, value);
            }
        }

        protected void timeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateTime time = (DateTime)e.NewValue;

            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                // Second and minute hands turn 6 degrees per unit and jump whole steps. The hour
                // hand adds half a degree per minute: at 14:30 it is 14*30 + 30*0.5 = 435, a full
                // turn plus 75 degrees.
                secondHand.Angle = (time.Second * 6);
                minuteHand.Angle = (time.Minute * 6);
                hourHand.Angle = (time.Hour * 30) + (time.Minute * 0.5);
            }));
        }

        public Clock()
        {
            InitializeComponent();
        }
    }
}
