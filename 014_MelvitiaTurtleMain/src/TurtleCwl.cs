/*
 * Tracks which licensed subjects are activated on this machine and whether the trial is running,
 * and performs activation and deactivation online. LoadActivation rebuilds ActivatedSubjects from
 * the stored file. It keeps a subject only when its code is a defined TurtleSubjectEnum value and
 * its activation key checks against this machine's hash, and it also reads the trial day count.
 * ActivateAllViaInternet and DeactivateModuleViaInternet both reload first, then change the
 * dictionary and write it back through SaveCurrentStateToActFile. They report the outcome as a
 * result enum with an optional message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.CWL;
using Melvitia.Types;

namespace Melvitia.Turtle.Main
{
	/// <summary>
	/// Subjects (modules) of the program that are licensed; the value is the subject's code in the registration code.
	/// </summary>
	public enum TurtleSubjectEnum : byte
	{
		/// <summary>
		/// The number is the stored subject code; if it changed, stored activations would fail the
		/// Enum.IsDefined test on load.
		/// </summary>
		VisionSwMultilogger = 8
	}

	public static class TurtleSubjectEnumHelper
	{
		public static string ToString(TurtleSubjectEnum subject)
		{
			switch (subject)
			{
				case TurtleSubjectEnum.VisionSwMultilogger: return "Multilogger module";
				// Unlabelled values fall back to ToString, which gives the name, or the number
				// when the value is undefined.
				default: return subject.ToString();
			}
		}
	}

	public enum ActivateAllViaInternetResultEnum
	{
		Done,
		AllAlreadyActivated,
		BadLicKey,
		OutOfService,
		FailedLoadCurrActivation,
		FailedSaveActivation,
		UnexpectedError
	}

	public enum DeactivateModuleViaInternetResultEnum
	{
		Done,
		AlreadyDeactivated,
		OutOfService,
		FailedLoadCurrActivation,
		FailedToInitLicFileBeforeDeactivation,
		UnexpectedError
	}

	/// <summary>
	/// Licence state of the program: the subjects activated on this machine (cwl.xml, each activation key checked
	/// for this machine) and the trial period.
	/// </summary>
	public class TurtleCwl
	{
		private static readonly TurtleCwl instance = new TurtleCwl();
		/// <summary>
		/// Serialises LoadActivation and SaveCurrentStateToActFile on this instance.
		/// </summary>
		private readonly object locker = new object();

		public static TurtleCwl Instance
		{
			get { return instance; }
		}

		private TurtleCwl()
		{
			ActivatedSubjects = new Dictionary<TurtleSubjectEnum, CwlSubject>();
		}

		public Dictionary<TurtleSubjectEnum, CwlSubject> ActivatedSubjects { get; private set; }

		public bool IsTrial { get; private set; }

		public int TrialDaysRemaining { get; private set; }

		public bool IsAnyActivated
		{
			// True as soon as one subject passes; with a single subject defined, it matches
			// IsAllActivated.
			get { return ActivatedSubjects.Count > 0; }
		}

		public bool IsAllActivated
		{
			// Every defined enum value must be a key in the dictionary.
			get { return Enum.GetValues(typeof(TurtleSubjectEnum)).Cast<TurtleSubjectEnum>().All(IsActivated); }
		}

		public bool IsActivated(TurtleSubjectEnum subject)
		{
			return ActivatedSubjects.ContainsKey(subject);
		}

		/// <summary>
		/// Full version for the device type: while the trial runs, or when the program's module is activated.
		/// The Multilogger module is the one licensed module; custom displays (DevType.Device) and the
		/// database export (DevType.E) go with it.
		/// </summary>
		public bool IsFull(DevType devType)
		{
			// devType is not used, so every device type gets the same answer.
			return IsTrial || IsActivated(TurtleSubjectEnum.VisionSwMultilogger);
		}

		/// <summary>
		/// Loads the activation file and the trial state. A subject counts as activated only when its activation
		/// key passes the check for this machine.
		/// </summary>
		public void LoadActivation()
		{
			lock (locker)
			{
				CwlData data = AppCwlHelper.Load(TurtleConsts.Instance.AppName);
				// If hash generation fails, the error is swallowed and hash stays null; no subject
				// passes below, so the program loads as not activated.
				MelvitiaLicence.MachineHash hash = null;
				try
				{
					hash = MelvitiaLicence.GenMachineHash();
				}
				catch { }

				// Cleared first, so a reload keeps no subject that was removed from the file or no
				// longer checks.
				ActivatedSubjects.Clear();
				foreach (CwlSubject subject in data.Subjects)
				{
					string msg;
					// When the file holds one code twice, the later passing entry replaces the
					// earlier one.
					if (hash != null && Enum.IsDefined(typeof(TurtleSubjectEnum), subject.SubjectCode)
						&& MelvitiaLicence.CheckActKey(subject, hash, subject.SubjectCode, out msg))
						ActivatedSubjects[(TurtleSubjectEnum)subject.SubjectCode] = subject;
				}

				int days = AppCwlHelper.ChechDate(AppCwlHelper.TRIAL_COMETVISION_CODE, AppCwlHelper.HKLM_TURTLE_PROG_NAME);
				// A negative count means no trial: 12 gives IsTrial true with 12 days, -3 gives
				// false with 0 days, and 0 still counts as a trial.
				IsTrial = days >= 0;
				TrialDaysRemaining = Math.Max(days, 0);
			}
		}

		public void SaveCurrentStateToActFile()
		{
			lock (locker)
			{
				var data = new CwlData();
				foreach (KeyValuePair<TurtleSubjectEnum, CwlSubject> pair in ActivatedSubjects)
				{
					// Writes each key back into its subject, so the code saved in the file matches
					// the key the subject is kept under.
					pair.Value.SubjectCode = (byte)pair.Key;
					data.Subjects.Add(pair.Value);
				}
				AppCwlHelper.Save(data, TurtleConsts.Instance.AppName);
			}
		}

		public class ActivateAllViaInternetResult
		{
			public ActivateAllViaInternetResult()
			{
				NewlyActivated = new List<TurtleSubjectEnum>();
			}

			public ActivateAllViaInternetResultEnum Result { get; set; }
			public string ErrMsg { get; set; }
			/// <summary>
			/// Lists the subjects added during this call, even when a later step ends with an
			/// error.
			/// </summary>
			public List<TurtleSubjectEnum> NewlyActivated { get; private set; }
		}

		public class DectivateModuleViaInternetResult
		{
			public DeactivateModuleViaInternetResultEnum Result { get; set; }
			public string ErrMsg { get; set; }
		}

		/// <summary>
		/// Activates every subject not yet activated with the licence key through the licence server.
		/// </summary>
		public ActivateAllViaInternetResult ActivateAllViaInternet(string licKey, string company, string email, bool swInfo, bool businessInfo)
		{
			var result = new ActivateAllViaInternetResult();
			// The format of the key is checked locally before any file or network work.
			if (!MelvitiaLicence.VerifyLicKey(licKey))
			{
				result.Result = ActivateAllViaInternetResultEnum.BadLicKey;
				return result;
			}
			try
			{
				// Reloads so that the subjects to request are decided from the current file.
				LoadActivation();
			}
			catch (Exception e)
			{
				result.Result = ActivateAllViaInternetResultEnum.FailedLoadCurrActivation;
				result.ErrMsg = e.Message;
				return result;
			}
			if (IsAllActivated)
			{
				result.Result = ActivateAllViaInternetResultEnum.AllAlreadyActivated;
				return result;
			}

			// Only missing subjects are requested; each success is checked and added before the
			// next request.
			foreach (TurtleSubjectEnum subject in Enum.GetValues(typeof(TurtleSubjectEnum)).Cast<TurtleSubjectEnum>().Where(s => !IsActivated(s)))
			{
				string activationKey;
				Exception exc;
				AppCwlHelper.ActivateViaInternetResultEnum r = AppCwlHelper.ActivateViaInternet(subject, licKey, company, email, swInfo, businessInfo, out activationKey, out exc);
				if (r == AppCwlHelper.ActivateViaInternetResultEnum.SuccActivated)
				{
					var cwlSubject = new CwlSubject { SubjectCode = (byte)subject, LicKey = licKey, ActivationKey = activationKey };
					string msg;
					// The returned key is accepted only if it checks against this machine's hash.
					if (!MelvitiaLicence.CheckActKey(cwlSubject, MelvitiaLicence.GenMachineHash(), (byte)subject, out msg))
					{
						result.Result = ActivateAllViaInternetResultEnum.UnexpectedError;
						result.ErrMsg = msg;
						return result;
					}
					ActivatedSubjects[subject] = cwlSubject;
					result.NewlyActivated.Add(subject);
				}
				else if (AppCwlHelper.ACTIVATION_VIA_INTERNET_RESULTS__OUT_OF_SERVICE.Contains(r))
				{
					// Returns at once; subjects activated earlier in this call are in memory but
					// are not written to the file.
					result.Result = ActivateAllViaInternetResultEnum.OutOfService;
					result.ErrMsg = exc != null ? exc.Message : r.ToString();
					return result;
				}
				else if (AppCwlHelper.ACTIVATION_VIA_INTERNET_RESULTS__BAD_LIC_KEY.Contains(r))
				{
					result.Result = ActivateAllViaInternetResultEnum.BadLicKey;
					return result;
				}
				else if (!AppCwlHelper.ACTIVATION_VIA_INTERNET_RESULTS__NO_LICENCE.Contains(r))
				{
					result.Result = ActivateAllViaInternetResultEnum.UnexpectedError;
					result.ErrMsg = exc != null ? exc.Message : r.ToString();
					return result;
				}
			}

			// The file is written only when something was added; if every subject was skipped, the
			// result is still Done with an empty NewlyActivated.
			if (result.NewlyActivated.Count > 0)
			{
				try
				{
					SaveCurrentStateToActFile();
				}
				catch (Exception e)
				{
					result.Result = ActivateAllViaInternetResultEnum.FailedSaveActivation;
					result.ErrMsg = e.Message;
					return result;
				}
			}
			result.Result = ActivateAllViaInternetResultEnum.Done;
			return result;
		}

		/// <summary>
		/// Deactivates a subject: it is first removed from the activation file, then released on the licence server.
		/// </summary>
		public DectivateModuleViaInternetResult DeactivateModuleViaInternet(TurtleSubjectEnum subject, string company, string email, bool swInfo, bool businessInfo)
		{
			var result = new DectivateModuleViaInternetResult();
			try
			{
				LoadActivation();
			}
			catch (Exception e)
			{
				result.Result = DeactivateModuleViaInternetResultEnum.FailedLoadCurrActivation;
				result.ErrMsg = e.Message;
				return result;
			}
			// A subject missing after the reload needs no change to the file or the server.
			if (!IsActivated(subject))
			{
				result.Result = DeactivateModuleViaInternetResultEnum.AlreadyDeactivated;
				return result;
			}

			// Taken before removal because its ActivationKey is needed for the server call.
			CwlSubject cwlSubject = ActivatedSubjects[subject];
			try
			{
				// The local file is updated before the server is contacted, so the subject stays
				// removed here even when the server call fails.
				ActivatedSubjects.Remove(subject);
				SaveCurrentStateToActFile();
			}
			catch (Exception e)
			{
				result.Result = DeactivateModuleViaInternetResultEnum.FailedToInitLicFileBeforeDeactivation;
				result.ErrMsg = e.Message;
				return result;
			}

			Exception exc;
			AppCwlHelper.DeactivateViaInternetResultEnum r = AppCwlHelper.DeactivateViaInternet(cwlSubject.ActivationKey, company, email, swInfo, businessInfo, out exc);
			// DeniedNoSubjectMachineFound is reported as Done, the same as a successful
			// deactivation.
			if (r == AppCwlHelper.DeactivateViaInternetResultEnum.SuccDeactivated || r == AppCwlHelper.DeactivateViaInternetResultEnum.DeniedNoSubjectMachineFound)
				result.Result = DeactivateModuleViaInternetResultEnum.Done;
			else if (AppCwlHelper.DEACTIVATION_VIA_INTERNET_RESULTS__OUT_OF_SERVICE.Contains(r))
			{
				result.Result = DeactivateModuleViaInternetResultEnum.OutOfService;
				// The message comes from the exception when there is one, else from the result's
				// name; in both branches the subject stays removed locally.
				result.ErrMsg = exc != null ? exc.Message : r.ToString();
			}
			else
			{
				result.Result = DeactivateModuleViaInternetResultEnum.UnexpectedError;
				result.ErrMsg = exc != null ? exc.Message : r.ToString();
			}
			return result;
		}
	}
}
