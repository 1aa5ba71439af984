using System;
using Melvitia.ServiceUtils;


namespace Melvitia.AutodownloaderBusiness
{
	public class BusinessLog : Melvitia.ServiceUtils.Log
	{
		private static volatile BusinessLog instance;
		private static object oLock = new object();

		/// <summary>
		/// Double-checked locking; the volatile field keeps other threads from seeing a partly
		/// constructed instance.
		/// </summary>
		public static BusinessLog Instance
		{
			get
			{
				if (instance == null)
				{
					lock (oLock)
					{
						if (instance == null)
							instance = new BusinessLog();
					}
				}

				return instance;
			}
		}

		private BusinessLog()
		{
			WhatTypesToAppend = LOG_STANDARD;
		}

		public static void Append(LogTypeEnum type, String msg)
		{
			Instance.InternalAppend(type, msg);
		}
	}
}
