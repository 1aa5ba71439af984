/*
 * Event arguments carrying one int, set in the constructor and read-only afterwards.
 */
using System;

namespace Melvitia.Turtle.ControlLibrary.EventHandlers
{
    public class IntChangeEventHandler : EventArgs
    {
        public int Value { get; private set; }

        public IntChangeEventHandler(int aValue)
        {
            this.Value = aValue;
        }
    }
}
