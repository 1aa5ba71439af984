using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Display.Models
{
	/// <summary>Min/max time marks of one channel of a new-generation device.</summary>
	public class MinMaxTimeMarksChannelModel : MinMaxTimeMarksModel
	{
		public MinMaxTimeMarksChannelModel(int aChannelNumber) : base(aChannelNumber)
		{
		}
	}

	/// <summary>Min/max time marks of a device's channels 1..count.</summary>
	public class MinMaxTimeMarksDeviceModel : ModelBase
	{
		private List<MinMaxTimeMarksChannelModel> channels = new List<MinMaxTimeMarksChannelModel>();

		public MinMaxTimeMarksDeviceModel(int channelsCount)
		{
			for (int i = 1; i <= channelsCount; i++)
				channels.Add(new MinMaxTimeMarksChannelModel(i));
		}

		/// <summary>The channel's marks, or null for a channel without marks (computed channels).</summary>
		public MinMaxTimeMarksChannelModel GetMinMaxTimeMarksChannel(int aChannelNumber)
		{
			return channels.FirstOrDefault(m => m.ChannelNumber == aChannelNumber);
		}

		public void UpdateMinMaxMarksValueChannel(int aChannelNumber, DateTime aClearTime, DateTime aMinTime, DateTime aMaxTime)
		{
			GetMinMaxTimeMarksChannel(aChannelNumber)?.UpdateMinMaxMarksValue(aClearTime, aMinTime, aMaxTime);
		}
	}
}
