/*
 * Stand-in for SciChart's data series (Abt.Controls.SciChart.Model.DataSeries): lists of X/Y points,
 * with an optional first-in-first-out capacity.
 */
using System;
using System.Collections.Generic;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    public interface IDataSeries
    {
        string SeriesName { get; set; }
        int? FifoCapacity { get; set; }
        int Count { get; }
        IComparable XMin { get; }
        IComparable XMax { get; }
        IComparable GetXValue(int index);
        IComparable GetYValue(int index);
        IRange GetYRange();
        void Clear();
        event EventHandler DataSeriesChanged;
    }

    public interface IXyDataSeries<TX, TY> : IDataSeries where TX : IComparable where TY : IComparable
    {
        void Append(TX x, TY y);
    }

    public class XyDataSeries<TX, TY> : IXyDataSeries<TX, TY> where TX : IComparable where TY : IComparable
    {
        private readonly List<TX> xValues = new List<TX>();
        private readonly List<TY> yValues = new List<TY>();
        private readonly object syncRoot = new object();

        public event EventHandler DataSeriesChanged;

        public string SeriesName { get; set; }
        public int? FifoCapacity { get; set; }
        public int Count { get { lock (syncRoot) return xValues.Count; } }

        public IComparable XMin { get { lock (syncRoot) return xValues.Count == 0 ? null : (IComparable)xValues[0]; } }
        public IComparable XMax { get { lock (syncRoot) return xValues.Count == 0 ? null : (IComparable)xValues[xValues.Count - 1]; } }

        public IComparable GetXValue(int index) { lock (syncRoot) return xValues[index]; }
        public IComparable GetYValue(int index) { lock (syncRoot) return yValues[index]; }

        public void Append(TX x, TY y)
        {
            lock (syncRoot)
            {
                xValues.Add(x);
                yValues.Add(y);
                if (FifoCapacity.HasValue && xValues.Count > FifoCapacity.Value)
                {
                    int over = xValues.Count - FifoCapacity.Value;
                    xValues.RemoveRange(0, over);
                    yValues.RemoveRange(0, over);
                }
            }
            DataSeriesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The smallest and largest Y value that is a number, or null with no points.
        /// </summary>
        public IRange GetYRange()
        {
            double min = double.NaN, max = double.NaN;
            lock (syncRoot)
            {
                foreach (TY y in yValues)
                {
                    double v = ComparableUtil.ToDouble(y);
                    if (double.IsNaN(v)) continue;
                    if (double.IsNaN(min) || v < min) min = v;
                    if (double.IsNaN(max) || v > max) max = v;
                }
            }
            return double.IsNaN(min) ? null : new DoubleRange(min, max);
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                xValues.Clear();
                yValues.Clear();
            }
            DataSeriesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
