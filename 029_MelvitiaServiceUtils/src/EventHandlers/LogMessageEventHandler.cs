/*
 * Signature that subscribers implement to receive log entries carried in LogMessageEventArgs.
 */
namespace Melvitia.ServiceUtils.EventHandlers
{
	public delegate void LogMessageEventHandler(object sender, LogMessageEventArgs e);
}
