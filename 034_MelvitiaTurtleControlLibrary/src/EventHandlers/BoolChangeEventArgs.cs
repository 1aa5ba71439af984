/*
 * Event arguments carrying one bool, set in the constructor and read-only afterwards.
 */
using System;

namespace Melvitia.Turtle.ControlLibrary.EventHandlers
{
    public class BoolChangeEventArgs : EventArgs
    {
        public bool NewState { get; private set; }

        public BoolChangeEventArgs(bool newState)
        {
            this.NewState = newState;
        }
    }
}
