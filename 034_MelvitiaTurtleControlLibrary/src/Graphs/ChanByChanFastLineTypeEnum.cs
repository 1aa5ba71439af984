namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public enum ChanByChanFastLineTypeEnum
    {
        // FIX NOTE: DO NOT CHANGE! index is still used: 0 = main, 1 = min, max = 2.
        main,
        min,
        max
    }
}
