/*
 * Log levels, implicitly numbered from zero in declaration order, so inserting a member renumbers
 * those after it.
 */
namespace Melvitia.ServiceUtils
{
	public enum LogTypeEnum
	{
		Info,
		Warning,
		Error,
		Verbose,
		SuperVerbose,
		DataVerbose,
		WarningVerbose,
		ErrorVerbose,
		Debug0, 
		Debug1,
		Debug2,
		Debug3,
		Debug4,
		Debug5,
		Debug6,
		Debug7,
		Debug8,
		Debug9,
		CommSvcStartOpVerbose,
		Debug,
		Extreme,
		ErrorToUser,
		Success,
		Trace,
		Diagnostics,
		Status,
		Support,
		Thread,
		DevicDebugInfoTx,
		DATALINK_EVENT_LOG,
		DEBUG_BIN,
		EXCEPTION,
		FALSE_ALARM,
		commSystem,
		configAlarm,
		Message
	}
}
