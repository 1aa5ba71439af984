using System.Collections.Generic;

namespace Melvitia.Display.Models
{
	/// <summary>
	/// Settings of one display: the devices it shows. A device display has one device
	/// (CommonDisplaySettingsModel), a custom display several (CustomDisplaySettingsModel).
	/// </summary>
	public abstract class DisplaySettingsModel
	{
		public List<DeviceDisplaySettingsModel> Devices { get; } = new List<DeviceDisplaySettingsModel>();

		/// <summary>
		/// Refresh interval in seconds shared by the display's channels (after which a value not
		/// refreshed is shown as not available).
		/// </summary>
		public abstract ushort Refresh { get; }

		/// <summary>Settings of the device with the given (BCD integer) serial number, or null.</summary>
		public DeviceDisplaySettingsModel GetDeviceDisplaySettingsModel(int serialNumber)
		{
			return Devices.Find(d => d.Configuration != null && d.Configuration.SerialNumber != null
				&& d.Configuration.SerialNumber.ToBCDInt() == serialNumber);
		}

		protected void AddDevice(DeviceDisplaySettingsModel device)
		{
			device.SharedSettings = this;
			Devices.Add(device);
		}
	}
}
