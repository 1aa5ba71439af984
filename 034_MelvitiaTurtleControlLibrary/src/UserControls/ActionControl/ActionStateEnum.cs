/*
 * Lists action states with implicit values working 0, done 1, fail 2 and cancel 3.
 */
namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    public enum ActionStateEnum
    {
        working, // animated (WAIT)
        done,
        fail,
        cancel
    }
}
