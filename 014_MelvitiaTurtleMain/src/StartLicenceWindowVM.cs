using System;

namespace Melvitia.Turtle.Main
{
	/// <summary>
	/// The licence window shown at start: page 0 offers the free or trial start and the activation, page 1
	/// is the activation wizard. ContinueApp closes it and starts the program.
	/// </summary>
	public class StartLicenceWindowVM : ViewModelBase
	{
		private readonly Action continueApp;
		private int page;

		public StartLicenceWindowVM(Action continueApp)
		{
			this.continueApp = continueApp;
			this.ActWizVM = new StartLicenceWindowActWizVM(this);
			this.ActivateCommand = new RelayCommand(o => this.Page = 1);
			this.ContinueCommand = new RelayCommand(o => this.ContinueApp());
		}

		public int Page
		{
			get { return this.page; }
			set { this.page = value; this.OnPropertyChanged("Page"); }
		}

		public string LicenceState
		{
			get
			{
				if (TurtleCwl.Instance.IsAnyActivated) return "Full version is active.";
				if (TurtleCwl.Instance.IsTrial) return string.Format("Trial version is still active. {0} days remaining.", TurtleCwl.Instance.TrialDaysRemaining);
				return "Free version available only.";
			}
		}

		/// <summary>Show this window at the next start</summary>
		public bool ShowOnStart
		{
			get { return Properties.Settings.Default.ShowLicOnStart; }
			set { Properties.Settings.Default.ShowLicOnStart = value; this.OnPropertyChanged("ShowOnStart"); }
		}

		internal StartLicenceWindowActWizVM ActWizVM { get; private set; }

		public object ActivationWizard { get { return this.ActWizVM; } }

		public RelayCommand ActivateCommand { get; private set; }

		public RelayCommand ContinueCommand { get; private set; }

		public void ContinueApp()
		{
			this.continueApp();
		}
	}
}
