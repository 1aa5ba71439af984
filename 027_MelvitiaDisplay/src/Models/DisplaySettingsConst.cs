/*
 * Holds one display settings constant set to the largest byte value.
 */
namespace Melvitia.Display.Models
{
	public static class DisplaySettingsConst
	{
		public const byte CALCULATED_INPUT_NUMBER = 255;
	}
}
