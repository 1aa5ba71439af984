/*
 * Declares two parameterless void callback types for display commands and start.
 */
namespace Melvitia.Display
{
	public delegate void DisplayCommandDelegate();
	public delegate void DisplayStartDelegate();
}
