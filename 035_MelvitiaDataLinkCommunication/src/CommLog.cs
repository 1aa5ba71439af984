/*
 * Keeps one lazily created log instance for the whole process and offers static shortcuts that
 * pass plain messages, or byte buffers with an optional decoder, on to the base log's append
 * methods.
 */
using Melvitia.ServiceUtils;

namespace Melvitia.DataLinkCommunication
{
	/// <summary>
	/// Singleton Log, derived from ServiceUtils.Log
	/// </summary>
	public class CommLog : Melvitia.ServiceUtils.Log
	{
		private static object oLock = new object();

		public static CommLog Instance
		{
			get
			{
				if (instance == null)
				{
					// Double-checked locking means only the first callers pay for the lock, and
					// only one instance is ever built even when threads race.
					lock (oLock)
					{
						if (instance == null)
						{
							instance = new CommLog();
						}
					}
				}
				return instance; 
			}
		}
		/// <summary>
		/// The field is volatile so that a thread reading it outside the lock never sees a
		/// half-built instance.
		/// </summary>
		private static volatile CommLog instance;

		private CommLog() : base()
		{
			WhatTypesToAppend = LOG_STANDARD;
		}

		public static void Append(LogTypeEnum type, string msg)
		{
			Instance.InternalAppend(type, msg);
		}

		public static void AppendData(string msg, byte[] data)
		{
			Instance.InternalAppendData(msg, data, null);
		}

        public static void AppendData(string msg, byte[] data, DataDecoder decoder)
		{
			Instance.InternalAppendData(msg, data, decoder);
		}
	}
}
