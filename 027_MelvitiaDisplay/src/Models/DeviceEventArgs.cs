/*
 * Event data carrying a device serial number, which derived argument types extend with their own
 * payloads.
 */
using System;

namespace Melvitia.Display.Models
{
	public class DeviceEventArgs : EventArgs
	{
		/// <summary>Device's serial number for identification purpose.</summary>
		public Int32 DeviceSerialNumber { get; private set; }

		public DeviceEventArgs( Int32 aDeviceSerialNumber )
		{
			DeviceSerialNumber = aDeviceSerialNumber;
		}
	}
}
