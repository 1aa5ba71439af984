using System;
using System.Linq;

namespace Melvitia.Display.Models
{
	/// <summary>Settings of a custom display: chosen channels of several devices.</summary>
	public class CustomDisplaySettingsModel : DisplaySettingsModel
	{
		/// <summary>Raised when the chosen devices or channels change, so the display rebuilds.</summary>
		public event EventHandler ChangeSettingsEvent;

		/// <summary>The slowest device's interval, so no channel is shown stale before its device reports.</summary>
		public override ushort Refresh { get { return Devices.Count == 0 ? (ushort)0 : Devices.Max(d => d.Refresh); } }

		public void AddDeviceCustomDisplaySettingsModel(DeviceDisplaySettingsModel device)
		{
			AddDevice(device);
			ChangeSettingsEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}
