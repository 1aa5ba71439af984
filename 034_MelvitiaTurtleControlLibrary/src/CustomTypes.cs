/*
 * Declares a parameterless void delegate and a chart mode enum numbered 0 to 2.
 */
namespace Melvitia.Turtle.ControlLibrary
{
    public delegate void ChangeLegendPositionDelegate();
    public enum VisualChartMode {analog =0, binar ,all};
}
