/*
 * Holds the display state of one channel's own chart: a time-keyed data series, the visible time
 * window, the latest value text and styling flags, each exposed as a property that raises change
 * notification. The constructor sizes the series and an initial window from a graph range in
 * seconds. AddNewValues then appends each later sample, turns missing, reset or stale readings
 * into NaN gaps, and slides the window so it ends a tenth of the range past the newest sample.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using Melvitia.Display.MultiLoggers;
using Melvitia.Display.Resources;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary;
using ConvertUtils = EvdaVan.ConvertUtils;
using System;
using System.Windows.Media;
using Melvitia.Display.ViewModels.Graphs;

namespace Melvitia.Display.ViewModels.MultiLogger
{
	/// <summary>
	/// Chan By Chan ChartVie wModel
	/// </summary>
	public class ChanByChanChartViewModel : ViewModelBase
	{
		#region Fields

		#region ChannelName field
		private string channelName;

		/// <summary>
		/// Channel Name
		/// </summary>
		public string ChannelName
		{
			get { return channelName; }
			set
			{
				channelName = value;
				OnPropertyChanged("ChannelName");
			}
		}
		#endregion

		#region LineColor field
		private Color color;

		/// <summary>
		/// Line Color
		/// </summary>
		public Color LineColor
		{
			get { return color; }
			set
			{
				color = value;
				OnPropertyChanged("LineColor");
			}
		}
		#endregion

		#region ChannelDataSeries field
		private IXyDataSeries<DateTime, double> channelDataSeries;

		/// <summary>
		/// Channel Data Series
		/// </summary>
		public IXyDataSeries<DateTime, double> ChannelDataSeries
		{
			get { return channelDataSeries; }
			set
			{
				channelDataSeries = value;
				OnPropertyChanged("ChannelDataSeries");
			}
		}
		#endregion

		#region LastTime field
		private DateTime? lastTime;

		/// <summary>
		/// LastTime
		/// </summary>
		public DateTime? LastTime
		{
			get { return lastTime; }
			set
			{
				lastTime = value;
				OnPropertyChanged("LastTime");
			}
		}
		#endregion

		#region LastValue field
		private string lastValue;

		/// <summary>
		/// LastValue
		/// </summary>
		public string LastValue
		{
			get { return lastValue; }
			set
			{
				lastValue = value;
				OnPropertyChanged("LastValue");
			}
		}
		#endregion

		#region XRange field
		private IRange xRange;

		/// <summary>
		/// XRange
		/// </summary>
		public IRange XRange
		{
			get { return xRange; }
			set
			{
				xRange = value;
				OnPropertyChanged("XRange");
			}
		}
		#endregion

		#region IsBinar field
		private bool isBinar;

		/// <summary>
		/// IsBinar
		/// </summary>
		public bool IsBinar
		{
			get { return isBinar; }
			set
			{
				isBinar = value;
				OnPropertyChanged("IsBinar");
				// Setting IsBinar also sets BinarAxisVisible, whose setter raises notification
				// only when the value actually changes, so the axis flag follows the binary flag.
				BinarAxisVisible = value;
			}
		}
		#endregion

		#region ChanGraphColor field
		private ChannelGraphColor chanGraphColor;

		/// <summary>
		/// Channel Graph Color
		/// </summary>
		public ChannelGraphColor ChanGraphColor
		{
			get { return chanGraphColor; }
			set
			{
				chanGraphColor = value;
				OnPropertyChanged("ChanGraphColor");
			}
		}
		#endregion

		#region AlarmPaPro field
		private AlarmPaletteProvider alarmPaPro;

		/// <summary>
		/// AlarmPalettePrvider
		/// </summary>
		public AlarmPaletteProvider AlarmPaPro
		{
			get { return alarmPaPro; }
			set
			{
				alarmPaPro = value;
				OnPropertyChanged("AlarmPaPro");
			}
		}
		#endregion

		#region GraphItemHeight field
		private int graphItemHeight;

		/// <summary>
		/// GraphItemHeight
		/// </summary>
		public int GraphItemHeight
		{
			get { return graphItemHeight; }
			set
			{
				graphItemHeight = value;
				OnPropertyChanged("GraphItemHeight");
			}
		}
		#endregion

		#region BinarAxisVisible field
		private bool binarAxisVisible;

		/// <summary>
		/// Binar Axis Visible
		/// </summary>
		public bool BinarAxisVisible
		{
			get
			{
				return binarAxisVisible;
			}
			set
			{
				if (binarAxisVisible == value)
				{
					return;
				}
				binarAxisVisible = value;
				OnPropertyChanged("BinarAxisVisible");
			}
		}
		#endregion

		#region BinLabProvider field
		private NumericLabelProvider binLabProvider;

		/// <summary>
		/// Binar Label Provider
		/// </summary>
		public NumericLabelProvider BinLabProvider
		{
			get
			{
				return binLabProvider;
			}
			set
			{
				if (binLabProvider == value)
				{
					return;
				}
				binLabProvider = value;
				OnPropertyChanged("BinLabProvider");
			}
		}
		#endregion

		#region AxisID field
		private string axisID;

		/// <summary>
		/// Axis ID
		/// </summary>
		public string AxisID
		{
			get
			{
				return axisID;
			}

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

		/// <summary>
		/// Sets & Gets value of Is Graph Item Visible
		/// </summary>
		public bool IsGraphItemVisible
		{
			get
			{
				return isGraphItemVisible;
			}
			set
			{
				isGraphItemVisible = value;
				OnPropertyChanged("IsGraphItemVisible");
			}
		}
		#endregion

		#endregion  Fields
		#region

		/// <summary>
		/// ViewModel for individual  graph
		/// </summary>
		/// <param name="aChannelName"></param>
		/// <param name="aColor"></param>
		public ChanByChanChartViewModel(string aChannelName, Color aColor, int aGraphRange)
		{
			ChannelName = aChannelName;
			LineColor = aColor;
			// The FIFO capacity in points is the range plus 10%, truncated; once it is full, the
			// oldest points are discarded. E.g. a range of 600 gives 660 and a range of 15 gives
			// 16.
			int capacity = (int)(aGraphRange * 1.1);
			ChannelDataSeries = new XyDataSeries<DateTime, double> { FifoCapacity = capacity };
			LastTime = null;
			LastValue = StrLocal.UnavailableStr; 

			// Setup X Range for Graph
			double xMin = (aGraphRange) * -1;
			double xMax = (aGraphRange) * 0.1;
			XRange = new DateRange(DateTime.Now.AddSeconds(xMin), DateTime.Now.AddSeconds(xMax));

			// These are written to the fields directly, so no change notification is raised during
			// construction; isBinar and binarAxisVisible both start false, the same agreement the
			// IsBinar setter would produce.
			isBinar = false;
			axisID = "analogAxis";

			ChanGraphColor = new ChannelGraphColor();
			alarmPaPro = new AlarmPaletteProvider(true);
			graphItemHeight = 90;
			binarAxisVisible = false;

			isGraphItemVisible = false;
		}
		#endregion

		#region Methods -> public

		/// <summary>
		/// Add new values to the graph.
		/// </summary>
		/// <param name="aTime">time of the new value.</param>
		/// <param name="aValue">the value the display want to update.</param>
		/// <param name="aValueString">value string</param>
		/// <param name="aRange">graph range.</param>
		public void AddNewValues(DateTime aTime, ChannelValue aValue, string aValueString, int aRange)
		{
			// Only add new points, not points older than the last one
			if (LastTime.HasValue && aTime.CompareTo(LastTime) <= 0)
			{
				// Equal timestamps are rejected too, so the series X values stay strictly
				// increasing; while LastTime is still null, the first sample is always taken.
				return;
			}

            double value;

            // A null value still adds a point, as NaN, so the line shows a gap at that time rather
            // than joining across it.
            if(aValue == null)
            {
                value = Double.NaN;
            }
            else
            {
                value = aValue.Actual.Value;
                // Reset and Stale readings are plotted as NaN gaps, even though their raw number
                // was read just above.
                if (aValue.Actual.State == ConvertUtils.FloatStateEnum.Reset || aValue.Actual.State == ConvertUtils.FloatStateEnum.Stale)
                {
                    value = double.NaN;
                }
            }

			ChannelDataSeries.Append(aTime, value);
			LastTime = aTime;
            // LastValue is the caller's formatted text, not the plotted number, so it can show
            // text even where the chart has a NaN gap.
            LastValue = aValueString;

			// The window is recomputed around the sample's own time rather than the clock, using
			// aRange, which may differ from the constructor's range; e.g. aRange 60 gives aTime-60
			// s to aTime+6 s.
			double xMin = aRange * -1;
			double xMax = aRange * 0.1;
			XRange = new DateRange(aTime.AddSeconds(xMin), aTime.AddSeconds(xMax));
			
		}
		#endregion

	}
}
