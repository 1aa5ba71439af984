namespace Melvitia.AutodownloaderBusiness
{
	public class BusinessManagerWrapper
	{
		BusinessManagerWatchDog watchDog;

		private BusinessManagerWrapper()
		{
		}

		/// <summary>
		/// The only way to obtain an instance; starting the watchdog here means a created wrapper
		/// is always running.
		/// </summary>
		public static BusinessManagerWrapper Create()
		{
			BusinessManagerWrapper me = new BusinessManagerWrapper();
			me.watchDog = new BusinessManagerWatchDog();
			me.watchDog.Start();
			return me;
		}

		/// <summary>
		/// Blocks until the watchdog, and through it the manager, has finished.
		/// </summary>
		public void Stop()
		{
			watchDog.Terminate();
			watchDog.Join();
		}
	}
}
