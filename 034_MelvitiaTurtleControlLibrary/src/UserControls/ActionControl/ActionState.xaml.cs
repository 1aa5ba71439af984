/*
 * Code-behind for one step row that records its height after the first layout. On each later
 * height change it gives grd1 a temporary height and animates it back to zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    /// <summary>
    /// Interaction logic for ActionState.xaml
    /// </summary>
    public partial class ActionState : UserControl
    {
        public ActionState()
        {
            InitializeComponent();
            myGrid.SizeChanged += MainGrid_SizeChanged;
        }
        
        double firstHeight = 0.0;
        private void MainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A previous height of 0 marks the first layout pass, and that height is kept as the
            // reference.
            if(e.PreviousSize.Height == 0)
            {
                firstHeight = e.NewSize.Height;
            }
            else if (e.PreviousSize.Height != e.NewSize.Height)
            {
                // Half of the shrink from the first height, never negative: a first height of 60
                // and a new height of 40 give r = 10, while growing to 80 gives 0.
                double r = (firstHeight - e.NewSize.Height) / 2;
                if (r < 0) r = 0;
                grd1.BeginAnimation(HeightProperty, null);
                grd1.Height = r;
                grd2.Height = 0;
                //Nastav tuto animaci
                DoubleAnimation height = new DoubleAnimation()
                {
                    To = 0.0,
                    Duration = TimeSpan.FromSeconds(0.4),
                };
                grd1.BeginAnimation(HeightProperty, height);
            }
        }
    }
}
