/*
 * Holds the clear, minimum and maximum times for one numbered channel, plus a flag saying whether
 * those times are current. Each property setter calls OnPropertyChanged with the property's name.
 * The channel number is fixed at construction. Both update overloads replace all three times and
 * set the flag. SetNotActualValues clears only the flag and leaves the last times in place.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System;

namespace Melvitia.Display.Models
{
	public class MinMaxTimeMarksModel : ModelBase
	{
		private bool isActual;
		private int channelNumber;

		public bool IsActual
		{
			get { return isActual; }
			private set 
			{
				isActual = value;
				OnPropertyChanged("IsActual");
			}
		}

		public int ChannelNumber
		{
		    get	{ return channelNumber; }
		}		


		private DateTime clearTime;

		public DateTime ClearTime
		{
			get { return clearTime; }
			private set
			{
				clearTime = value;
				OnPropertyChanged("ClearTime");
			}
		}

		private DateTime minTime;

		public DateTime MinTime
		{
			get { return minTime; }
			private set
			{
				minTime = value;
				OnPropertyChanged("MinTime");
			}
		}


		private DateTime maxTime;

		public DateTime MaxTime
		{
			get { return maxTime; }
			private set
			{
				maxTime = value;
				OnPropertyChanged("MaxTime");
			}
		}

		/// <summary>
		/// Until an update arrives, the times keep the DateTime default, DateTime.MinValue, and the
		/// model reports not current.
		/// </summary>
		public MinMaxTimeMarksModel(int aChannelNumber)
		{
			isActual = false;
			channelNumber = aChannelNumber;
		}

		public MinMaxTimeMarksModel(int aChannelNumber, DateTime aClearTime, DateTime aMinTime, DateTime aMaxTime)
		{
			channelNumber = aChannelNumber;
			ClearTime = aClearTime;
			MinTime = aMinTime;
			MaxTime = aMaxTime;
			// This writes the field instead of IsActual, so unlike the three times above, no
			// IsActual notification is raised during construction.
			isActual = true;
		}

		public void UpdateMinMaxMarksValue(DateTime aClearTime, DateTime aMinTime, DateTime aMaxTime)
		{
			ClearTime = aClearTime;
			MinTime = aMinTime;
			MaxTime = aMaxTime;
			IsActual = true;
		}

		/// <summary>
		/// Copies the three times from newMarks regardless of that model's own IsActual and ignores
		/// its channel number, then marks this model current.
		/// </summary>
		public void UpdateMinMaxMarksValue(MinMaxTimeMarksModel newMarks)
		{
			ClearTime = newMarks.ClearTime;
			MinTime = newMarks.MinTime;
			MaxTime = newMarks.MaxTime;
			IsActual = true;
		}

		public void SetNotActualValues()
		{
			IsActual = false;
		}
	}
}
