/*
 * Builds the plain-text diagnostic page from the service start time in Statistics and the ports
 * held by the DataLinkConfig singleton.
 */
using System;
using System.Text;

namespace Melvitia.DataLinkCommon
{
	/// <summary>
	/// Text of the diagnostic page.
	/// </summary>
	public static class Diag
	{
		public static string GetDiag()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("DataLink service");
			// Until SetStartDt runs, StartDt is null, and the start and uptime lines are left out.
			if (Statistics.StartDt != null)
			{
				sb.AppendLine(string.Format("Started (UTC): {0:s}", Statistics.StartDt.Value));
				sb.AppendLine(string.Format("Running for: {0}", DateTime.UtcNow - Statistics.StartDt.Value));
			}
			sb.AppendLine(string.Format("DeviceServerPort: {0}", DataLinkConfig.Instance.DeviceServerPort));
			sb.AppendLine(string.Format("ProgramServerPortRange: {0}-{1}", DataLinkConfig.Instance.ProgramServerPortRangeFrom, DataLinkConfig.Instance.ProgramServerPortRangeTo));
			return sb.ToString();
		}
	}
}
