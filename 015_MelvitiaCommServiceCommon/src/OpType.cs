namespace Melvitia.CommService.Common
{
	/// <summary>
	/// The operations the communication service runs, one member per operation.
	/// </summary>
	public enum OpType
	{
		AutodetectPing,
		Ping,
		WhoConnected,
		ReadConf,
		ReadRecordInDataMemory,
		EraseRecordInDataMemory,
		ReadCurrentDevStates,
		ReadCurrentMeasuredData,
		ReadFromRtc,
		WriteToRtc,
		KeepEditConfFromPcMode,
		WriteConf,
		DeactAlarms,
		ClearCounterAndMinMaxValues
	}

	/// <summary>
	/// The older names of the Multilogger operations.
	/// </summary>
	public static class MultiloggerOpTypesEnum
	{
		public const OpType MULTILOGGER_OP_PING = OpType.Ping;
		public const OpType MULTILOGGER_OP_WHO_CONNECTED = OpType.WhoConnected;
		public const OpType MULTILOGGER_OP_READ_CONF = OpType.ReadConf;
		public const OpType MULTILOGGER_OP_READ_CURRENT_DEV_STATES = OpType.ReadCurrentDevStates;
		public const OpType MULTILOGGER_OP_READ_CURRENT_MEASURED_DATA = OpType.ReadCurrentMeasuredData;
	}
}
