using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Melvitia.Exceptions;
using Melvitia.Types;
using Melvitia.ServiceUtils;
using Melvitia.Threading;
using Melvitia.VisionCommon;
using Melvitia.DateTimeUtils;
using Melvitia.AutodownloaderConf;

namespace Melvitia.AutodownloaderBusiness
{
	public class BusinessManager : ThreadWrapper
	{
		public IntfEquEntryController IntfEquEntryController = new IntfEquEntryController();

		private ResultsController resCtrlr;

		public AutodownloaderConfiguration Cfg { get; private set; }

		protected override void Execute()
		{
			try
			{
				// A restarted manager must not inherit entries left by processors of a crashed
				// one.
				IntfEquEntryController.Reset();

				// První fáze: snažíme se načíst konfiguraci.
				bool cfgLoaded = false;
				// Retries until the configuration loads or the thread is terminated; without a
				// configuration nothing can be planned.
				while (!Terminated && !cfgLoaded)
				{
					try
					{
						TurtleConsts.Instance.LoadXMLInitFile();
						string cfgFile = System.IO.Path.Combine(TurtleConsts.Instance.AppDataFolder, "AutodownloaderConfiguration.xml");
						Cfg = AutodownloaderConfiguration.LoadConf(cfgFile);
						if (Cfg == null) throw new System.IO.FileNotFoundException("Configuration file is missing or unreadable.", cfgFile);
						Cfg.SetAllNotAssignedToDefault();
						Cfg.Verify();
						if (Cfg.FileStorerConf.DestFolder == null)
						{
							// Není-li cílová složka nastavena, použije se společná datová složka.
							Cfg.FileStorerConf.DestFolder = TurtleConsts.Instance.CommonDataFolderPath;
						}

						cfgLoaded = true;
					}
					catch (Exception exc)
					{
						BusinessLog.Append(LogTypeEnum.Error, string.Format("BusinessManager: Failed to load configuration: {0}", exc.Message));
						BusinessLog.Append(LogTypeEnum.Diagnostics, string.Format("BusinessManager: Failed to load configuration: {0}", new ExcExplorer(exc).FullDebug));
						Thread.Sleep(1000);
					}
				}

				// Druhá fáze: Snažíme se načíst/vytvořit "databázi" s výsledky.
				try
				{
					// Results failing to load fall back to an empty store, so a damaged file costs
					// history but does not stop downloading.
					TurtleConsts.Instance.LoadXMLInitFile();
					resCtrlr = ResultsController.Load(System.IO.Path.Combine(TurtleConsts.Instance.AppDataFolder, ResultsController.RESULTS_FILENAME));
				}
				catch (Exception exc)
				{
					BusinessLog.Append(LogTypeEnum.Error, string.Format("BusinessManager: Failed to load results: {0}", exc.Message));
					BusinessLog.Append(LogTypeEnum.Diagnostics, string.Format("BusinessManager: Failed to load results: {0}", new ExcExplorer(exc).FullDebug));
					resCtrlr = ResultsController.CreateEmpty(System.IO.Path.Combine(TurtleConsts.Instance.AppDataFolder, ResultsController.RESULTS_FILENAME));
				}

				// Třetí fáze: Obhospodařujeme processory.
				List<DevPlan> plans = new List<DevPlan>();
				foreach (DeviceConf dc in Cfg.DeviceConfs)
				{
					plans.Add(new DevPlan(dc, Cfg.DefaultScheduleConf));
				}

				// Ve výsledcích mohou být prvky navíc (například zůstaly po dříve nastavených zařízeních) - nevadí to.
				foreach (DevPlan dp in plans)
				{
					// A device seen for the first time gets a successful result stamped now, so
					// the ASAP mechanism does not fire immediately for it.
					if (!resCtrlr.ContainsResult(dp.DevConf.DevIdent))
					{
						try
						{
							resCtrlr.SetResult(dp.DevConf.DevIdent, new Result(DateTime.Now, true));
						}
						catch (Exception exc)
						{
							BusinessLog.Append(LogTypeEnum.Error, string.Format("Business manager: {0}: Updating Results with initial value failed: {1}", dp.DevIdent.ToString(), new ExcExplorer(exc).UserMessageWithAllMessages));
							BusinessLog.Append(LogTypeEnum.Diagnostics, string.Format("Business manager: {0}: Updating Results with initial value failed: {1}", dp.DevIdent.ToString(), new ExcExplorer(exc).FullDebug));
						}
					}
				}

				DateTime now = DateTime.Now;

				foreach (DevPlan dp in plans)
				{
					dp.CountNearestPoint(now, resCtrlr.GetResult(dp.DevIdent));
				}

				Dictionary<DevPlan, DeviceProcessor> runningProcessors = new Dictionary<DevPlan, DeviceProcessor>();
				try
				{
					while (!Terminated)
					{
						// The loop polls once per second, so due points fire up to about a second
						// late.
						Thread.Sleep(1000);

						// Finished processors are collected first and removed afterwards because a
						// dictionary cannot be changed while it is enumerated.
						List<DevPlan> finishedDevPlans = new List<DevPlan>();
						foreach (var kvp in runningProcessors)
						{
							if (!kvp.Value.IsAlive())
							{
								finishedDevPlans.Add(kvp.Key);
							}
						}
						foreach (var dp in finishedDevPlans)
						{
							runningProcessors.Remove(dp);
						}

						// Rounding to whole seconds keeps comparison with the planned point stable
						// within one tick.
						now = DateTimeHelper.RoundDown(DateTime.Now, new TimeSpan(0, 0, 1));

						// The query is lazy and reads runningProcessors; the check inside the loop
						// repeats the condition at the moment of each start.
						var resplans = plans.Where(d => d.NearestPointExists && d.NearestPointDT <= now && !runningProcessors.ContainsKey(d)); // Poslední podmínka zajistí, že se již běžící plán nespustí znovu.

						if (resplans.Any())
						{
							foreach (DevPlan dp in resplans)
							{
								DateTime dueDT = dp.NearestPointDT;

								// Double ctrl.
								if (!runningProcessors.ContainsKey(dp))
								{
									DeviceProcessor dproc = new DeviceProcessor(this, dp, resCtrlr);
									dproc.Start();
									runningProcessors.Add(dp, dproc);
									BusinessLog.Append(LogTypeEnum.Status, string.Format("Do point at: {0:dd.MM.yyyy HH:mm:ss.fff} now: {1:dd.MM.yyyy HH:mm:ss.fff} device: {2}", dueDT, now, dp.DevIdent.SerialNumber));
								}
							}
						}
					}
				}
				finally
				{
					// All processors are asked to stop first and joined afterwards, so they shut
					// down in parallel rather than one after another.
					foreach (DeviceProcessor runningProcessor in runningProcessors.Values)
					{
						runningProcessor.Terminate();
					}
					foreach (DeviceProcessor runningProcessor in runningProcessors.Values)
					{
						runningProcessor.Join();
					}
				}
			}
			catch (Exception exc)
			{
				// Any exception ends the thread; the watchdog then notices and starts a new
				// manager.
				BusinessLog.Append(LogTypeEnum.Error, "BusinessManager: Fatal error occured:" + Environment.NewLine + new ExcExplorer(exc).FullDebug);
			}
		}
	}
}
