/*
 * Event data naming a device and, as a bit mask, which channels should have their min/max values
 * erased.
 */
using System;
using System.Collections;

namespace Melvitia.Display.Models
{
	public class EraseMinMaxValuesEventArgs : DeviceEventArgs
	{
		/// <summary>Numbers of channels to be erased.</summary>
		public BitArray ChannelsNumber { get; private set; }

		public EraseMinMaxValuesEventArgs( Int32 aDeviceSerialNumber ) : base( aDeviceSerialNumber )
		{
			// The default mask has sixteen set bits, so every channel from 0 to 15 is selected.
			ChannelsNumber = new BitArray( 16, true );
		}

		public EraseMinMaxValuesEventArgs( Int32 aDeviceSerialNumber, BitArray aChannelsNumber ) :base( aDeviceSerialNumber )
		{
			// Keeps the caller's BitArray reference with no null or length check, so later changes
			// to it show through.
			ChannelsNumber = aChannelsNumber;
		}
	}
}
