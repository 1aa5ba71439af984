/*
 * Lists logger device kinds, with Unknown as the zero default.
 */
namespace Melvitia.Exceptions
{
	public enum DeviceErrorResponseCodeDevTypeEnum
	{
		Unknown = 0,

		Multilogger,

		RSLogger,

		ULogger
	}
}
