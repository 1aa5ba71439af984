/*
 * Holds the plotting state for one channel: a fixed-size first-in-first-out series of time/value
 * points, the visible time window and the latest reading shown as text. The constructor sizes the
 * buffer and opens a window ending at the current time, before any data exists. Each call to
 * AddNewValues appends one sample, turning null or missing readings into NaN so the line shows a
 * gap. It then slides the window so it ends just past the new sample. Every property raises change
 * notification, so bound chart views follow these updates.
 */
using System;
using System.Linq;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using System.Windows.Media;
using Melvitia.Display.ViewModels.Graphs;

namespace Melvitia.Display.ViewModels.MultiLogger
{
    public class GraphChannelViewModel : ViewModelBase
    {
        private String channelName;
        public String ChannelName
        {
            get { return channelName; }
            set
            {
                channelName = value;
                OnPropertyChanged("ChannelName");
            }
        }

        private System.Windows.Media.Color color;
        public Color LineColor
        {
            get { return color; }
            set
            {
                color = value;
                OnPropertyChanged("LineColor");
            }
        }

        private IXyDataSeries<DateTime, Double> channelDataSeries;
        public IXyDataSeries<DateTime, Double> ChannelDataSeries
        {
            get { return channelDataSeries; }
            set
            {
                channelDataSeries = value;
                OnPropertyChanged("ChannelDataSeries");
            }
        }

        private DateTime? lastTime;
        public DateTime? LastTime
        {
            get { return lastTime; }
            set
            {
                lastTime = value;
                OnPropertyChanged("LastTime");
            }
        }

        private String lastValue;
        public String LastValue
        {
            get { return lastValue; }
            set
            {
                lastValue = value;
                OnPropertyChanged("LastValue");
            }
        }

        private IRange xRange;
        public IRange XRange
        {
            get { return xRange; }
            set
            {
                xRange = value;
                OnPropertyChanged("XRange");
            }
        }

        private bool isBinar;
        /// <summary>
        /// Setting this also sets BinarAxisVisible to the same value, so the two flags match after
        /// any write here.
        /// </summary>
        public bool IsBinar
        {
            get{ return isBinar; }
            set
            {
                isBinar = value;
                OnPropertyChanged("IsBinar");
                BinarAxisVisible = value;
            }
        }

        private ChannelGraphColor chanGraphColor;
        public ChannelGraphColor ChanGraphColor
        {
            get { return chanGraphColor; }
            set
            {
                chanGraphColor = value;
                OnPropertyChanged("ChanGraphColor");
            }
        }

        private Melvitia.Turtle.ControlLibrary.AlarmPaletteProvider alarmPaPro;
        public Melvitia.Turtle.ControlLibrary.AlarmPaletteProvider AlarmPaPro
        {
            get { return alarmPaPro; }
            set
            {
                alarmPaPro = value;
                OnPropertyChanged("AlarmPaPro");
            }
        }

        private int graphItemHeight;
        public int GraphItemHeight
        {
            get { return graphItemHeight; }
            set
            {
                graphItemHeight = value;
                OnPropertyChanged("GraphItemHeight");
            }
        }

        private bool binarAxisVisible;
        public bool BinarAxisVisible
        {
            get { return binarAxisVisible; }
            set
            {
                // Nothing is raised when the value is unchanged, so the constructor's write of
                // false on a fresh instance notifies nobody.
                if (binarAxisVisible == value)
                {
                    return;
                }

                binarAxisVisible = value;
                OnPropertyChanged("BinarAxisVisible");
            }
        }

        private NumericLabelProvider binLabProvider;
        public NumericLabelProvider BinLabProvider
        {
            get { return binLabProvider; }
            set
            {
                // Compared by reference; assigning the same provider instance again raises no
                // notification.
                if (binLabProvider == value) 
                {
                    return; 
                }
                binLabProvider = value;
                OnPropertyChanged("BinLabProvider");
            }
        }

        private String axisID;
        public String AxisID
        {
            get { return axisID; }
            set
            {
                if (axisID == value)
                {
                    return;
                }

                axisID = value;
                OnPropertyChanged("AxisID");
            }
        }

        private bool isGraphItemVisible;
        public bool IsGraphItemVisible
        {
            get { return isGraphItemVisible; }
            set
            {
                isGraphItemVisible = value;
                OnPropertyChanged("IsGraphItemVisible");
            }
        }


        public GraphChannelViewModel(String aChannelName, Color aColor, Int32 aGraphRange)
        {
            ChannelName = aChannelName;
            LineColor = aColor;
            //Make buffer 10% larger than time span for axis
            Int32 bufferLength = (int)(aGraphRange * 1.1);
            // Once FifoCapacity points are held, each append discards the oldest point.
            ChannelDataSeries = new XyDataSeries<DateTime, Double> { FifoCapacity = bufferLength };
            // No sample yet: LastTime stays null so the first AddNewValues call is always
            // accepted.
            LastTime = null;
            LastValue = "unavailable";
            // With a range of 60 the initial window runs from 60 seconds before now to 6 seconds
            // after now.
            Double offset = aGraphRange * (-1);
            Double futureDateOffset = aGraphRange * 0.1;
            XRange = new DateRange(DateTime.Now.AddSeconds(offset), DateTime.Now.AddSeconds(futureDateOffset));
            IsBinar = false;
            AxisID = "analogAxis";
            ChanGraphColor = new ChannelGraphColor();
            AlarmPaPro = new Turtle.ControlLibrary.AlarmPaletteProvider(true);
            GraphItemHeight = 90;
            BinarAxisVisible = false;
            IsGraphItemVisible = false;
        }

        public void AddNewValues(DateTime aTime, MultiLoggers.ChannelValue aValue, String aValueString, Int32 aRange)
        {
            // Samples at or before the last accepted time are dropped without any change, so
            // appended times only increase; a duplicate timestamp is ignored.
            if (LastTime.HasValue && aTime.CompareTo(LastTime.Value) <= 0)
            {
                return;
            }
            Double dataValue;
            if (aValue == null)
            {
                //graph invalid data as NAN for gap in line
                dataValue = Double.NaN;
            }
            else 
            {
                //graph missing data as NAN for gap in line
                dataValue = aValue.Actual.Value;
                if (aValue.Actual.State == EvdaVan.ConvertUtils.FloatStateEnum.Missing)
                {
                    dataValue = Double.NaN;
                }
            }

            // NaN points are stored like any other, so they also take up FIFO capacity.
            ChannelDataSeries.Append(aTime, dataValue);
            LastTime = aTime;
            // The display text is the caller's string as given; it is set even when the point
            // plotted is NaN.
            LastValue = aValueString;

            // The window is rebuilt from the sample time, not the clock: with aRange 60 and a
            // sample at 12:00:00 it spans 11:59:00 to 12:00:06.
            double startOffset = aRange * (-1);
            Double endOffset = aRange * 0.1;
            XRange = new DateRange(aTime.AddSeconds(startOffset), aTime.AddSeconds(endOffset));
        }

        /// <summary>
        /// Internal entry point that only sets IsGraphItemVisible, which starts false in the
        /// constructor.
        /// </summary>
        internal void SetGraphItemVisibility(Boolean isVisble)
        {
            IsGraphItemVisible = isVisble;
        }

    }
}
