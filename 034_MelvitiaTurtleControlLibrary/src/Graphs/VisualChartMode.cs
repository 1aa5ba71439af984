namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    // Chart view type (analog, binary, both (all)).
    public enum VisualChartMode
    {
        analog,
        binar,
        all
    }
}
