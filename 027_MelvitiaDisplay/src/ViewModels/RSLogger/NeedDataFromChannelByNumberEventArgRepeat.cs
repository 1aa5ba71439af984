/*
 * Event arguments carrying a channel number, set once at construction and read-only afterward.
 */
using System;

namespace Melvitia.Display.ViewModels.RSLogger
{
    public class NeedDataFromChannelByNumberEventArg : EventArgs
    {
        public int Number { get; private set; }
        public NeedDataFromChannelByNumberEventArg(int aNumber) : base()
        {
            Number = aNumber;
        }
    }
}
