/*
 * Event data pairing a device serial number with a raw byte buffer of min/max time marks.
 */
using System;

namespace Melvitia.Display.Models
{
	public class NewMinMaxTimeMarksEventArg : DeviceEventArgs
	{
		/// <summary>Data containing Min/Max times</summary>
		public Byte[] Data { get; private set; }

		public NewMinMaxTimeMarksEventArg( Int32 aDeviceSerialNumber, Byte[] aData )
			: base( aDeviceSerialNumber )
		{
			// Stores the array reference itself, so the caller's later edits to it stay visible
			// here.
			Data = aData;
		}
	}
}
