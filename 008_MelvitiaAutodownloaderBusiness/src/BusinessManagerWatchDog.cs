using System.Threading;
using Melvitia.Threading;

namespace Melvitia.AutodownloaderBusiness
{
	public class BusinessManagerWatchDog : ThreadWrapper
	{
		/// <summary>
		/// Checks once a second and replaces a dead manager with a fresh instance, which reloads
		/// configuration and results.
		/// </summary>
		protected override void Execute()
		{
			BusinessManager dog = new BusinessManager();
			dog.Start();
			while (!Terminated)
			{
				Thread.Sleep(1000);
				if (!dog.IsAlive())
				{
					dog = new BusinessManager();
					dog.Start();
					BusinessLog.Append(ServiceUtils.LogTypeEnum.Support, "Service crash detected. Service was restarted.");
				}
			}
			// On termination the current manager is stopped and waited for before this thread
			// ends.
			dog.Terminate();
			dog.Join();
		}
	}
}
