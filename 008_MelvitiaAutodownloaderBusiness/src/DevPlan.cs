using System;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.DateTimeUtils;
using Melvitia.AutodownloaderConf;

namespace Melvitia.AutodownloaderBusiness
{
	public class DevPlan
	{
		private ScheduleConf defScheduleConf;

		public DevPlan(DeviceConf devConf, ScheduleConf defScheduleConf)
		{
			DevConf = devConf;
			this.defScheduleConf = defScheduleConf;
		}

		public DeviceConf DevConf { get; private set; }
		public DeviceIdent DevIdent { get { return DevConf.DevIdent; } }
		/// <summary>
		/// A device without its own schedule falls back to the default schedule given at
		/// construction.
		/// </summary>
		public ScheduleConf Schedule { get { return DevConf.ScheduleConf ?? defScheduleConf; } }

		public bool NearestPointExists { get; set; }
		public DateTime NearestPointDT { get; set; }

		/// <summary>
		/// When ASAP applies (last download failed, or the schedule point after the last success is
		/// already past), the next point is now rounded up to a whole minute, e.g. 10:03:20 gives
		/// 10:04:00; otherwise the schedule's own next point from now is used.
		/// </summary>
		public void CountNearestPoint(DateTime now, Result lastResult)
		{
			bool asapMechanismIsActive = false;
			if (Schedule.DwnlAsSoonAsPosAfterFailOrSvcOff)
			{
				// No recorded result means no evidence of a missed download, so only the regular
				// schedule applies.
				if (lastResult == null) asapMechanismIsActive = false;
				else if (!lastResult.Success) asapMechanismIsActive = true;
				else if (!Schedule.GetNearestPointDT(lastResult.DT, out DateTime resLastPoint)) asapMechanismIsActive = false;
				else if (resLastPoint > now) asapMechanismIsActive = false;
				else asapMechanismIsActive = true;
			}

			if (asapMechanismIsActive)
			{
				NearestPointExists = true;
				NearestPointDT = DateTimeHelper.RoundUp(now, IntervalHelper.GetIntervalTimeSpan(IntervalEnum._1min));
			}
			else
			{
				NearestPointExists = Schedule.GetNearestPointDT(now, out DateTime np);
				NearestPointDT = np;
			}
		}
	}
}
