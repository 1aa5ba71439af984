/*
 * Plugs the activation wizard into the start licence window, showing its Back button and sending
 * both Back and Done to that window.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels;

namespace Melvitia.Turtle.Main
{
    class StartLicenceWindowActWizVM : LicenceViewModel
    {
        private StartLicenceWindowVM startLicenceWindowVM;

        public StartLicenceWindowActWizVM(StartLicenceWindowVM startLicenceWindowVM)
        {
            this.startLicenceWindowVM = startLicenceWindowVM;
        }
        public override bool BeginBackVisible
        {
            get { return true; }
        }
        protected override void ActivateWizBeginBack()
        {
            startLicenceWindowVM.Page = 0;
        }

        protected override void ActivateWizDone()
        {
            base.ActivateWizDone();
            // Checked after the base reset: with any module activated the app continues, otherwise
            // the window returns to its first page.
            if (TurtleCwl.Instance.IsAnyActivated)
                startLicenceWindowVM.ContinueApp();
            else startLicenceWindowVM.Page = 0;
        }
    }
}
