/*
 * Declares the handler signature for events that carry BoolChangeEventArgs.
 */
namespace Melvitia.Turtle.ControlLibrary.EventHandlers
{
    public delegate void BoolChangeEventHandler(object sender, BoolChangeEventArgs e);
}
