using System;
using System.Collections.Generic;

namespace Melvitia.Display.Models
{
	/// <summary>Display settings of one device: refresh, chart range and the channels shown.</summary>
	public class DeviceDisplaySettingsModel
	{
		/// <summary>Refresh interval in seconds.</summary>
		public UInt16 Refresh { get; set; }

		/// <summary>Chart range in seconds.</summary>
		public UInt32 GraphRange { get; set; }

		public Configuration.Types.Configuration Configuration { get; set; }

		/// <summary>Numbers of the channels shown.</summary>
		public List<byte> Channels { get; set; }

		/// <summary>Numbers of the inputs shown as tiles (255: the calculated channels).</summary>
		public List<byte> InputsAsDashBoard { get; set; } = new List<byte>();

		/// <summary>Numbers of the channels whose chart is shown.</summary>
		public List<byte> ChannelsIsVisibleGraph { get; set; } = new List<byte>();

		/// <summary>Set when a min/max value changed, so the owner reads the min/max time marks.</summary>
		public bool NeedMinMaxTimeMarks { get; set; } = true;

		/// <summary>The display settings this device belongs to.</summary>
		public DisplaySettingsModel SharedSettings { get; internal set; }

		public DeviceDisplaySettingsModel(UInt16 refresh, UInt32 graphRange, Configuration.Types.Configuration configuration, List<byte> channels)
		{
			Refresh = refresh;
			GraphRange = graphRange;
			Configuration = configuration;
			Channels = channels ?? new List<byte>();
		}

		public void AddChannelIsVisibleGraph(byte channelNumber)
		{
			if (!ChannelsIsVisibleGraph.Contains(channelNumber))
				ChannelsIsVisibleGraph.Add(channelNumber);
		}

		public void RemoveChannelIsVisibleGraph(byte channelNumber)
		{
			ChannelsIsVisibleGraph.Remove(channelNumber);
		}
	}
}
