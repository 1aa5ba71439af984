using System;

namespace Melvitia.CommService.Logic.OperationThreads.Common
{
    public class ProgressBounds
    {
        public ProgressBounds()
        {
            From = 0;
            To = 1;
        }

        public ProgressBounds(double from, double to)
        {
            SetBounds(from, to);
        }

        public double From { get; private set; }

        public double To { get; private set; }

        public void SetBounds(double from, double to)
        {
            if (from < 0 || to > 1 || from >= to) throw new ArgumentException();
            From = from;
            To = to;
        }

        /// <summary>
        /// Scales the input "ratio" to the boundary sub-domain being <code>From</code> and <code>To</code>.
        /// </summary>
        /// <param name="ratio">Ratio.</param>
        /// <returns> the mapped value</returns>
        public double TransformRatioToBounds(double ratio)
        {
            return From + ((To - From) * ratio);
        }

        /// <summary>
        /// Transforms this instance to a new boundary defined by <code>from</code> and <code>to</code>
        /// </summary>
        /// <returns>The transform.</returns>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public ProgressBounds TransformBounds(double from, double to)
        {
            return new ProgressBounds(TransformRatioToBounds(from), TransformRatioToBounds(to));
        }
        
    }
}

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public delegate bool GetTerminatedDelegate();
    public delegate bool SetOpProgressRatioDelegate(double ratio);
    public delegate bool WaitUntilCmdDoneWithSetErrorToOperationDelegate(Command cmd, bool setOpToDone);
}
