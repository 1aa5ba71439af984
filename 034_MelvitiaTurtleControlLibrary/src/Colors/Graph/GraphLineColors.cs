using System.Windows.Media;

namespace Melvitia.Turtle.ControlLibrary.Colors.Graph
{
    /// <summary>
    /// Line colours of the chart series: series number n takes colour n, and after the last colour
    /// the list starts again.
    /// </summary>
    public static class GraphLineColors
    {
        static readonly Color[] lineColors =
        {
            System.Windows.Media.Colors.Blue,
            System.Windows.Media.Colors.Red,
            System.Windows.Media.Colors.Green,
            System.Windows.Media.Colors.DarkOrange,
            System.Windows.Media.Colors.Purple,
            System.Windows.Media.Colors.Brown,
            System.Windows.Media.Colors.DeepSkyBlue,
            System.Windows.Media.Colors.Magenta,
            System.Windows.Media.Colors.Olive,
            System.Windows.Media.Colors.Gray
        };

        public static Color GetLineColor(int index)
        {
            if (index < 0) index = 0;
            return lineColors[index % lineColors.Length];
        }
    }
}
