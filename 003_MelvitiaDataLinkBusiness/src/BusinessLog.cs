/*
 * Provides a single process-wide log derived from Log, created lazily on first use of Instance;
 * the static Append forwards to that instance's InternalAppend, so callers can log without holding
 * a reference.
 */
using Melvitia.ServiceUtils;
using System;

//==========================================================================
namespace Melvitia.DataLinkBusiness
{
  /// <summary>
  /// Business log class - singleton
  /// </summary>
  public class BusinessLog : Log
  {
    /// <summary>
    /// C'tor
    /// </summary>
    private BusinessLog()
    {
      WhatTypesToAppend = LOG_STANDARD;
    }

    private static volatile BusinessLog instance;

    public static BusinessLog Instance
    {
      get
      {
        if (instance == null)
        {
          lock (oLock)
          {
            // The second null check, inside the lock, keeps two threads that both saw null from
            // each creating a log.
            if (instance == null)
              instance = new BusinessLog();
          }
        }
        return instance;
      }
    }

    public static void Append(LogTypeEnum type, string msg)
    {
      Instance.InternalAppend(type, msg);
    }

    private static object oLock = new Object();
  }
}
