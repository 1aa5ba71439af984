using System.Windows.Controls;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.GUICompoment.Wizard
{
	/// <summary>
	/// Base of a wizard shown by WizardView: the derived class says which pages it has, when the
	/// Back, Next and Finish buttons may be used and what they read, and what each of them does.
	/// </summary>
	public abstract class WizardViewModel : ViewModelBase
	{
		private ContentControl currentPage;
		private bool nextButtonIsVisible = true;
		private bool backButtonIsVisible = true;

		protected WizardViewModel()
		{
			NextCommand = new RelayCommand(o => NextPage(), o => CanNext);
			BackCommand = new RelayCommand(o => BackPage(), o => CanBack);
			FinishCommand = new RelayCommand(o => Finish(), o => CanFinish);
		}

		public abstract bool CanNext { get; }
		public abstract bool CanBack { get; }
		public abstract bool CanFinish { get; }

		public abstract string NextTitle { get; }
		public abstract string BackTitle { get; }
		public abstract string FinishTitle { get; }

		public RelayCommand NextCommand { get; private set; }
		public RelayCommand BackCommand { get; private set; }
		public RelayCommand FinishCommand { get; private set; }

		/// <summary>
		/// The page the wizard shows now.
		/// </summary>
		public ContentControl CurrentPage
		{
			get { return currentPage; }
			set
			{
				if (currentPage == value) return;
				currentPage = value;
				OnPropertyChanged(nameof(CurrentPage));
			}
		}

		public bool NextButtonIsVisible
		{
			get { return nextButtonIsVisible; }
			set
			{
				nextButtonIsVisible = value;
				OnPropertyChanged(nameof(NextButtonIsVisible));
			}
		}

		public bool BackButtonIsVisible
		{
			get { return backButtonIsVisible; }
			set
			{
				backButtonIsVisible = value;
				OnPropertyChanged(nameof(BackButtonIsVisible));
			}
		}

		public abstract void NextPage();
		public abstract void BackPage();
		public abstract void Finish();
	}
}
