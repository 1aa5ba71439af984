/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Melvitia.Display.ViewModels.MultiLogger
{
    public delegate void DisplayCommandDelegate();

}
