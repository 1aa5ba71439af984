namespace Melvitia.DataLinkCommon
{
	/// <summary>
	/// Singleton DataLink configuration: the tunnel's ports and limits.
	/// </summary>
	public class DataLinkConfig
	{
		private static object oLock = new object();
		private static volatile DataLinkConfig instance;

		public static DataLinkConfig Instance
		{
			get
			{
				if (instance == null)
				{
					lock (oLock)
					{
						if (instance == null)
						{
							instance = new DataLinkConfig();
						}
					}
				}
				return instance;
			}
		}

		private DataLinkConfig()
		{
			DeviceServerPort = 10001;
			ProgramServerPortRangeFrom = 10100;
			ProgramServerPortRangeTo = 10199;
			ProgramServerMaxStartAttempts = 3;
			ClientConnectionHealthCheckDelayInMs = 1000;
		}

		/// <summary>
		/// TCP port on every interface where devices connect in.
		/// </summary>
		public int DeviceServerPort { get; set; }

		/// <summary>
		/// Range of loopback ports, one of which each connected device gets for programs.
		/// </summary>
		public int ProgramServerPortRangeFrom { get; set; }
		public int ProgramServerPortRangeTo { get; set; }

		/// <summary>
		/// How many times a program listener is tried before the device connection is refused.
		/// </summary>
		public int ProgramServerMaxStartAttempts { get; set; }

		/// <summary>
		/// Idle time after which a program connection is checked for being still open.
		/// </summary>
		public int ClientConnectionHealthCheckDelayInMs { get; set; }
	}
}
