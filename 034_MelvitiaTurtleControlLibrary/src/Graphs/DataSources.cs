/*
 * Declares a parameterless, void delegate type named ChangeLegendPositionDelegate.
 */
namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public delegate void ChangeLegendPositionDelegate();
}
