/*
 * Holds one MultiloggerCache per serial number in a lazily created singleton and uses each entry's
 * LockedForProcessing flag as a try-lock. A caller takes an entry with
 * GetMultiloggerCacheAndLockItForProcessing and releases it with UnlockForProcessing. Every read
 * and change of the table happens under one lock object.
 */
using System;
using System.Collections.Generic;

namespace Melvitia.DataLinkBusiness
{
  public class CacheTables
  {
    private static volatile CacheTables instance;
    private static object oLock = new Object();

    public static CacheTables Instance
    {
      get
      {
        if (instance == null)
        {
          lock (oLock)
          {
            if (instance == null)
              instance = new CacheTables();
          }
        }
        return instance;
      }
    }

    private Dictionary<int, MultiloggerCache> multiloggerCacheTable;
    private object multiloggerCacheTableLocker = new Object();

    private CacheTables()
    {
      multiloggerCacheTable = new Dictionary<int, MultiloggerCache>();
    }

    /// <summary>
    /// Gets multilogger cache entry for SN multilogger and lock it.
    /// </summary>
    public MultiloggerCache GetMultiloggerCacheAndLockItForProcessing(int SN)
    {
      lock (multiloggerCacheTableLocker)
      {
        if (multiloggerCacheTable.ContainsKey(SN))
        {
          // This returns null at once rather than waiting, so a second request for the same serial
          // number gets null until the entry is unlocked, and callers must check for it.
          if (multiloggerCacheTable[SN].LockedForProcessing)
            return null;

          multiloggerCacheTable[SN].LockedForProcessing = true;
          return multiloggerCacheTable[SN];
        }
        else
        {
          // The first request for a serial number creates the entry already locked for the caller.
          MultiloggerCache newMultiloggerCache = new MultiloggerCache(SN);
          newMultiloggerCache.LockedForProcessing = true;
          multiloggerCacheTable.Add(SN, newMultiloggerCache);
          return newMultiloggerCache;
        }
      }
    }

    public void UnlockForProcessing(int SN)
    {
      lock (multiloggerCacheTableLocker)
      {
        // Unlocking a serial number that was never fetched is treated as a caller error.
        if (!multiloggerCacheTable.ContainsKey(SN))
          throw new InvalidOperationException(string.Format("Can not unlock multilogger cache SN({0}) because it does not exists", SN));

        multiloggerCacheTable[SN].LockedForProcessing = false;
      }
    }
  }
}
