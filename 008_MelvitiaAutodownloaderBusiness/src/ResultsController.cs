using System;
using System.Collections.Generic;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using System.Runtime.Serialization;

namespace Melvitia.AutodownloaderBusiness
{
	[DataContract]
	public class Result
	{
		public Result(DateTime dt, bool success)
		{
			DT = dt;
			Success = success;
		}

		[DataMember]
		public DateTime DT { get; private set; }
		[DataMember]
		public bool Success { get; private set; }

		public Result Clone()
		{
			return new Result(DT, Success);
		}
	}

	[DataContract]
	public class Results
	{
		public Results()
		{
			// Devices are matched by serial number, protocol, type and connection, not by
			// reference, so an identity rebuilt from configuration finds its stored result.
			ResultsDict = new Dictionary<DeviceIdent, Result>(new DeviceIdentComparer());
		}

		public Results(Results copyFromResults)
		{
			// A deserialized dictionary has no custom comparer, so it is copied into one that uses
			// DeviceIdentComparer.
			ResultsDict = new Dictionary<DeviceIdent, Result>(copyFromResults.ResultsDict, new DeviceIdentComparer());
		}

		[DataMember]
		public Dictionary<DeviceIdent, Result> ResultsDict { get; private set; }

		class DeviceIdentComparer : EqualityComparer<DeviceIdent>
		{
			public override bool Equals(DeviceIdent x, DeviceIdent y)
			{
				if (x.SerialNumber != y.SerialNumber) return false;
				if (x.ProtocolType != y.ProtocolType) return false;
				if (x.DevType != y.DevType) return false;

				if (!x.ConnIdent.EqualsConn(y.ConnIdent)) return false;

				return true;
			}

			public override int GetHashCode(DeviceIdent obj)
			{
				// Chybí-li serial number, přičte se místo něj 0.
				return ((((unchecked(17 * 23) + (obj.SerialNumber == null ? 0 : obj.SerialNumber.GetHashCode())) * 23 + obj.ProtocolType.GetHashCode()) * 23 + obj.DevType.GetHashCode()) * 23 + obj.ConnIdent.GetConnHashCode());
			}
		}
	}

	public class ResultsController
	{
		public const string RESULTS_FILENAME = "AutodownloaderResults.xml";

		string file;
		Results results;
		object oLocker = new object();

		private ResultsController(string file)
		{
			this.file = file;
		}

		public static ResultsController Load(string file)
		{
			ResultsController me = new ResultsController(file);
			me.Load();
			return me;
		}

		public static ResultsController CreateEmpty(string file)
		{
			ResultsController me = new ResultsController(file);
			me.results = new Results();
			return me;
		}

		/// <summary>
		/// A missing file is not an error and yields empty results.
		/// </summary>
		private void Load()
		{
			lock (oLocker)
			{
				if (!System.IO.File.Exists(file))
				{
					results = new Results();
					return;
				}

				DateTime start = DateTime.UtcNow;
				bool tryCount = true;
				Random rnd = new Random();
				string finalErrMsg = "";

				// Retries for about two seconds with random pauses under 100 ms, since the file
				// may be held briefly by another reader or writer; the last error is rethrown.
				while ((DateTime.UtcNow - start).Seconds < 2)
				{
					if (!tryCount) System.Threading.Thread.Sleep(rnd.Next(100));
					else tryCount = false;

					try
					{
						DataContractSerializer ser = new DataContractSerializer(typeof(Results));
						using (System.IO.FileStream fs = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read))
						{
							results = new Results(ser.ReadObject(fs) as Results);
							return;
						}
					}
					catch (Exception exc)
					{
						finalErrMsg = exc.Message;
					}
				}

				throw new Exception(string.Format("ResultsController.Load failed: {0}", finalErrMsg));
			}
		}

		public void SetResult(DeviceIdent devIdent, Result result)
		{
			if (result == null) throw new ArgumentNullException();

			lock (oLocker)
			{
				// The in-memory value is updated before writing, so after a failed write memory
				// and file disagree until the next successful save.
				results.ResultsDict[devIdent] = result;

				DateTime start = DateTime.UtcNow;
				bool tryCount = true;
				Random rnd = new Random();
				string finalErrMsg = "";
				while ((DateTime.UtcNow - start).Seconds < 2)
				{
					if (!tryCount) System.Threading.Thread.Sleep(rnd.Next(100));
					else tryCount = false;

					try
					{
						DataContractSerializer dcs = new DataContractSerializer(typeof(Results));
						// FileMode.Create truncates the file, so the whole dictionary is written
						// each time.
						using (System.IO.FileStream fs = new System.IO.FileStream(file, System.IO.FileMode.Create))
						{
							System.Xml.XmlWriterSettings wSettings = new System.Xml.XmlWriterSettings();
							wSettings.Indent = true;
							wSettings.IndentChars = "  ";
							using (System.Xml.XmlWriter w = System.Xml.XmlWriter.Create(fs, wSettings))
							{
								dcs.WriteObject(w, results);
								return;
							}
						}
					}
					catch (Exception exc)
					{
						finalErrMsg = exc.Message;
					}
				}

				throw new Exception(string.Format("ResultsController.SetResult failed: {0}", finalErrMsg));
			}
		}

		public Result GetResult(DeviceIdent devIdent)
		{
			lock (oLocker)
			{
				if (results.ResultsDict.ContainsKey(devIdent))
				{
					// A copy is returned so callers cannot change stored results without
					// SetResult.
					return results.ResultsDict[devIdent].Clone();
				}

				return null;
			}
		}

		public bool ContainsResult(DeviceIdent devIdent)
		{
			return GetResult(devIdent) != null;
		}

		public int Count { get { lock (oLocker) { return results.ResultsDict.Count; } } }
	}
}
