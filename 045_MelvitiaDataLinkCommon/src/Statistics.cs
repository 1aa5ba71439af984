using System;

namespace Melvitia.DataLinkCommon
{
	/// <summary>
	/// Service statistics shown on the diagnostic page.
	/// </summary>
	public static class Statistics
	{
		/// <summary>
		/// When the service started (UTC); null before.
		/// </summary>
		public static DateTime? StartDt { get; private set; }

		public static void SetStartDt()
		{
			StartDt = DateTime.UtcNow;
		}
	}
}
