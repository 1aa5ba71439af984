/*
 * Signature of a log's static Append method, handed to code that writes to whichever log its
 * owner uses.
 */
namespace Melvitia.ServiceUtils
{
	public delegate void LogAppendDelegate(LogTypeEnum type, string msg);
}
