using System;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Melvitia.ObtaZa;

namespace Melvitia.DataLinkCommon
{
	/// <summary>
	/// Singleton DataLink configuration: the tunnel's ports and limits, the diagnostic port, the
	/// database and the folder of the downloaded records.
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
			DiagPort = 10080;
			ConnPars = new ConnPars() { ServerType = ServerTypeEnum.None };
			DataFilesRootDir = AppDomain.CurrentDomain.BaseDirectory;
		}

		/// <summary>
		/// Application setting naming the file that holds the values the Windows service keeps in
		/// the registry (the registry is Windows-only). A relative path is taken from the program's folder.
		/// </summary>
		public const string CONF_FILE_SETTING = "DataLinkConfigFile";

		/// <summary>
		/// Reads the configuration: one element per value, named as the property, ConnPars as its
		/// data contract. A value the file does not hold keeps its default.
		/// </summary>
		public void ReadConfFromRegistry()
		{
			string file = ConfigurationManager.AppSettings[CONF_FILE_SETTING];
			if (string.IsNullOrEmpty(file))
				throw new Exception(string.Format("DataLink configuration: application setting {0} is missing.", CONF_FILE_SETTING));

			XElement root = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)).Root;
			DiagPort = ReadInt(root, "DiagPort", DiagPort);
			DeviceServerPort = ReadInt(root, "DeviceServerPort", DeviceServerPort);
			ProgramServerPortRangeFrom = ReadInt(root, "ProgramServerPortRangeFrom", ProgramServerPortRangeFrom);
			ProgramServerPortRangeTo = ReadInt(root, "ProgramServerPortRangeTo", ProgramServerPortRangeTo);
			ProgramServerMaxStartAttempts = ReadInt(root, "ProgramServerMaxStartAttempts", ProgramServerMaxStartAttempts);
			ClientConnectionHealthCheckDelayInMs = ReadInt(root, "ClientConnectionHealthCheckDelayInMs", ClientConnectionHealthCheckDelayInMs);
			DataFilesRootDir = (string)root.Element("DataFilesRootDir") ?? DataFilesRootDir;

			XElement connPars = root.Element(XName.Get("ConnPars", "http://schemas.datacontract.org/2004/07/Melvitia.ObtaZa"));
			if (connPars != null)
				ConnPars = (ConnPars)new DataContractSerializer(typeof(ConnPars)).ReadObject(connPars.CreateReader());
		}

		private static int ReadInt(XElement root, string name, int defaultValue)
		{
			return (int?)root.Element(name) ?? defaultValue;
		}

		/// <summary>
		/// TCP port of the diagnostic HTTP page (http://*:DiagPort/diag/).
		/// </summary>
		public int DiagPort { get; set; }

		/// <summary>
		/// Database the online values and the records are stored to.
		/// </summary>
		public ConnPars ConnPars { get; set; }

		/// <summary>
		/// Folder under which the downloaded records are saved, one subfolder per serial number.
		/// </summary>
		public string DataFilesRootDir { get; set; }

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
