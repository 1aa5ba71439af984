/*
 * Keeps one MinMaxTimeMarksModel per channel in a fixed list built at construction. It routes
 * updates and clears to the entry with the matching channel number. The single-channel methods
 * take the lock only for the lookup and call the entry after releasing it. The bulk update holds
 * the lock across the whole copy.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Display.Models.MultiLogger
{
	public class MultiLoggerMinMaxTimeMarksModel : ModelBase
	{
		private List<MinMaxTimeMarksModel> channelMinMaxTimeMarks;

		public List<MinMaxTimeMarksModel> ChannelMinMaxTimeMarks
		{
			get { return channelMinMaxTimeMarks; }
		}

		private object lockerChannelMinMaxTimeMarks = new Object();

		public MultiLoggerMinMaxTimeMarksModel()
		{
			lock (lockerChannelMinMaxTimeMarks)	
			{
				channelMinMaxTimeMarks = new List<MinMaxTimeMarksModel>();
				// Creates 16 entries for channels 1 through 16. A request for channel 0 or 17
				// finds nothing, so the update and clear methods do nothing for it.
				for (int i = 1; i < 17; i++)
				{
					channelMinMaxTimeMarks.Add(new MinMaxTimeMarksModel(i));
				}
			}
		}

		public MinMaxTimeMarksModel GetMinMaxTimeMarks(int aChannelNumber)
		{
			MinMaxTimeMarksModel res = null;
			// Returns null when no entry carries that number, for example channel 17.
			res = channelMinMaxTimeMarks.FirstOrDefault(m => m.ChannelNumber == aChannelNumber);
			return res;
		}

		public void UpdateMinMaxMarksValue(int aChannelNumber, DateTime aClearTime, DateTime aMinTime, DateTime aMaxTime)
		{
			MinMaxTimeMarksModel foundChannel;
			lock (lockerChannelMinMaxTimeMarks)
			{
				foundChannel = channelMinMaxTimeMarks.FirstOrDefault(m => m.ChannelNumber == aChannelNumber);
			}
			if (foundChannel != null)
			{
				foundChannel.UpdateMinMaxMarksValue(aClearTime, aMinTime, aMaxTime);
			}
		}

		/// <summary>
		/// For each of this object's channels, looks up the same-numbered entry in the other object
		/// and copies its times into this one, marking it current even if the source entry is not.
		/// Channels the other object lacks keep their current values and flag.
		/// </summary>
		public void UpdateMinMaxMarksValue(MultiLoggerMinMaxTimeMarksModel aMultiLoggerMinMaxTimeMarksModel)
		{
			MinMaxTimeMarksModel foundChannel;
			lock (lockerChannelMinMaxTimeMarks)
			{
				foreach (MinMaxTimeMarksModel mod in channelMinMaxTimeMarks)
				{
					foundChannel = aMultiLoggerMinMaxTimeMarksModel.GetMinMaxTimeMarks(mod.ChannelNumber);
					if (foundChannel != null)
					{
						mod.UpdateMinMaxMarksValue(foundChannel);
					}
				}
			}
		}

		public void SetNotActualValues(int aChannelNumber)
		{
			MinMaxTimeMarksModel foundChannel;
			lock (lockerChannelMinMaxTimeMarks)
			{
				foundChannel = channelMinMaxTimeMarks.FirstOrDefault(m => m.ChannelNumber == aChannelNumber);
			}

			if (foundChannel != null)
			{
				foundChannel.SetNotActualValues();
			}
		}
	}
}
