/*
 * Application-wide constants for this program, reached through a lazily created singleton that
 * overrides the base names and limits supported devices to multiloggers.
 */
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Types;

namespace Melvitia.Turtle.Main
{
	public class TurtleConsts : AppConsts
	{
		private static volatile TurtleConsts instance;
		private static object oLock = new object();

		public static TurtleConsts Instance
		{
			get
			{
				if (instance == null)
				{
					// Double-checked locking: the volatile field and the second null check ensure
					// only one instance is created when threads race.
					lock (oLock)
					{
						if (instance == null)
						{
							instance = new TurtleConsts();
						}
					}
				}

				return instance;
			}
		}

		protected TurtleConsts()
		{}

		/// <summary>
		/// The base values are set first, and then the names are replaced.
		/// </summary>
		protected override void InitToMelvitia()
		{
			base.InitToMelvitia();

			this.AppName = "MELVITIA Vision";
			this.AppNameLong = "MELVITIA Vision - software for measuring devices and dataloggers";
		}

		public DevType SupportedDevices
		{
			get
			{
				return DevType.Multilogger;
			}
		}
	}
}
