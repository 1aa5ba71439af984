using System;
using System.Linq;

namespace Melvitia.Display.Models
{
	/// <summary>Settings of a device's own display: all its channels.</summary>
	public class CommonDisplaySettingsModel : DisplaySettingsModel
	{
		public DeviceDisplaySettingsModel DeviceDisplaySettingsModel { get { return Devices[0]; } }

		public override ushort Refresh { get { return DeviceDisplaySettingsModel.Refresh; } }

		public CommonDisplaySettingsModel(UInt16 refresh, UInt32 graphRange, Configuration.Types.Configuration configuration)
		{
			// Multilogger channels 1-16; the ULogger's 1-8 and its computed channels 9-13 fall in the same range.
			AddDevice(new DeviceDisplaySettingsModel(refresh, graphRange, configuration,
				Enumerable.Range(1, 16).Select(n => (byte)n).ToList()));
		}
	}
}
