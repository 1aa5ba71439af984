using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.DateTimeUtils;

namespace Melvitia.AutodownloaderBusiness
{
	/// <summary>
	/// Rozhoduje, zda smějí procesory vstoupit (v jeden okamžik může pro konkrétní rozhraní pracovat jen jeden procesor).
	/// </summary>
	public class IntfEquEntryController
	{
		private HashSet<IIntfEquEntryObject> inProgressProcessors = new HashSet<IIntfEquEntryObject>();
		/// <summary>
		/// Když více procesorů čeká na vstup, je nutné, aby mezi nimi bylo rozhodnuto, kdo bude mít jako příští příležitost.
		/// Je na to tento slovník. Procesory se do něj přidávají, když se jim nepodaří vstoupit (CanEnter false) a odstraňují se, když poté opravdu
		/// vstoupí (CanEnter true) nebo když to opustí (Leave).
		/// </summary>
		private Dictionary<IIntfEquEntryObject, DateTime> waitingProcessors = new Dictionary<IIntfEquEntryObject, DateTime>();

		private object locker = new object();

		public bool CanEnter(IIntfEquEntryObject entryObject)
		{
			lock (locker)
			{
				// Only one processor per interface: any in-progress processor sharing the
				// interface blocks entry.
				if (!inProgressProcessors.Where(o => o.ConnIdent.EqualsIntf(entryObject.ConnIdent)).Any())
				{
					// Interface free and nobody queued for it: enter at once.
					if (!waitingProcessors.Keys.Where(o => o.ConnIdent.EqualsIntf(entryObject.ConnIdent)).Any())
					{
						inProgressProcessors.Add(entryObject);
						return true;
					}

					// Interface free but others wait: only the one waiting longest (earliest
					// UtcNow stamp) may enter, so waiters are served in arrival order.
					if (waitingProcessors
						.Where(o => o.Key.ConnIdent.EqualsIntf(entryObject.ConnIdent))
						.OrderBy(o => o.Value)
						.First().Key == entryObject)
					{
						waitingProcessors.Remove(entryObject);
						inProgressProcessors.Add(entryObject);
						return true;
					}

					// The first failed attempt fixes the waiting stamp; repeated attempts keep the
					// original place in the queue.
					if (!waitingProcessors.Keys.Contains(entryObject)) waitingProcessors.Add(entryObject, DateTime.UtcNow);
					return false;
				}

				if (!waitingProcessors.Keys.Contains(entryObject)) waitingProcessors.Add(entryObject, DateTime.UtcNow);
				return false;
			}
		}

		/// <summary>
		/// Also drops a waiting entry, so a processor that gives up does not block the queue.
		/// </summary>
		public void Leave(IIntfEquEntryObject entryObject)
		{
			lock (locker)
			{
				inProgressProcessors.Remove(entryObject);
				waitingProcessors.Remove(entryObject);
			}
		}

		public void Reset()
		{
			lock (locker)
			{
				inProgressProcessors.Clear();
				waitingProcessors.Clear();
			}
		}
	}
}
