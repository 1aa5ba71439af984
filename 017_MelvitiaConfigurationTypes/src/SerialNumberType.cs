using System;
using System.Xml.Serialization;
using EvdaVan.ConvertUtils;
using Melvitia.Types;
using Melvitia.Configuration.Types;

namespace Melvitia.Configuration.Types
{
	/// <summary>
	/// seriove cislo ulozene ve 4 bytech, zobrazovane v hexa
	/// </summary>
	[Serializable]
	public class SerialNumberType : FourBytesType
	{
		public SerialNumberType()
			: base()
		{
		}
		/// <summary>
		/// Expects 7 or 8 hex digits; after padding, exactly four bytes are read. Example:
		/// "1A2B3C4" becomes "01A2B3C4", giving 01 A2 B3 C4. Shorter input makes Substring throw,
		/// and non-hex input makes ToByte throw.
		/// </summary>
		public void SetData(string aValue)
		{
			string toConvert = aValue;
			// pridam 0 na zacatku pokud je 7 mistne cislo
			if (aValue.Length % 2 != 0)
			{
				toConvert = @"0" + aValue;
			}
			Data[0] = Convert.ToByte(toConvert.Substring(0, 2), 16);
			Data[1] = Convert.ToByte(toConvert.Substring(2, 2), 16);
			Data[2] = Convert.ToByte(toConvert.Substring(4, 2), 16);
			Data[3] = Convert.ToByte(toConvert.Substring(6, 2), 16);
		}
		[XmlIgnore]
		public string Binding
		{
			get
			{
				return ToString();
			}
		}
		public override string ToString()
		{
			// Gives eight uppercase hex digits, so SetData(ToString()) returns the same bytes.
			return String.Format("{0:X2}{1:X2}{2:X2}{3:X2}", Data[0], Data[1], Data[2], Data[3]);
		}
		/// <summary>
		/// 4 byty SN v poradi ABCD prevedene na int jako A*(2^24)+B*(2^16)+C*(2^8)+D
		/// </summary>
		public int ToInt()
		{
			// Example: bytes 01 A2 B3 C4 give 0x01A2B3C4. A first byte of 0x80 or more gives a
			// negative int.
			return (Data[0] << 24) + (Data[1] << 16) + (Data[2] << 8) + Data[3];
		}
		/// <summary>
		/// 4 byty SN ulozene v BCD prevedene na int
		/// </summary>
		public int ToBCDInt()
		{
			return Numerics.BcdSnToInt(Data, 0);
		}
	}
}
