using System;
using System.Windows.Controls;
using System.Windows.Input;
using Melvitia.Configuration.Types.Ranges;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.PrintVisualLibrary;
using System.Windows.Media;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Reports.ReportConfig;
using Melvitia.Configuration.Types;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public abstract class ConfCommonVM : ViewModelBase
    {
        /// <summary>
        /// General VM contains all the data.
        /// </summary>
        public ConfMenuMainVM RootMainViewModel { get; private set; }

        /// <summary>
        /// Return the instance of <see cref="Configuration.Types.Configuration"/> contain current configuration data.
        /// </summary>
        public Configuration.Types.Configuration Data
        {
            get { return RootMainViewModel.Data; }
        }

        /// <summary>
        /// Return instance of <see cref="RangesModel"/> contain data for ranges and default values.
        /// </summary>
        public RangesModel Ranges
        {
            get { return RootMainViewModel.Ranges; }
        }

        /// <summary>
        /// Command to print Summary report.
        /// </summary>
        public ICommand PrintSummaryCommand { get; set; }

        private void UpdateGUIAfterPrint(ScrollViewer aScrollViewer)
        {
            if (aScrollViewer == null)
                return;
            var content = aScrollViewer.Content;
            aScrollViewer.Content = null;
            aScrollViewer.Content = content;
        }

        /// <summary>
        /// Build report for General section.
        /// </summary>
        protected virtual void ImportDataForPrintSummary(ReportConfig report)
        {
            report.ClearAllSections();
        }

        private void PrintSummary(object obj)
        {
            if (!(obj is System.Windows.Controls.ListBox))
                return;

            ScrollViewer scrollViewer = null;
            if ((obj as System.Windows.Controls.ListBox).Parent is ScrollViewer)
                scrollViewer = (obj as System.Windows.Controls.ListBox).Parent as ScrollViewer;

            var printDialog = new VisualPrintDialog((obj as System.Windows.Controls.ListBox) as Visual);
            printDialog.LogMessageEvent += (sender, e) => RootMainViewModel.RaiseLogMessageEvent(sender, e);
            printDialog.UpdateGUIAction = () => UpdateGUIAfterPrint(scrollViewer);
            printDialog.ShowDialog();
        }

        /// <summary>
        /// Action called when user press the Ok button in the dialog Help.
        /// </summary>
        public void ShowHelpOkAction()
        {
            // Close the dialog.
            RootMainViewModel.IsModalView = false;
        }

        /// <summary>
        /// Show the dialog Help view.
        /// </summary>
        /// <param name="aView">UserControl view to be shown.</param>
        public void ShowHelpDialog(UserControl aView)
        {
            RootMainViewModel.MainDispatcher.BeginInvoke((Action)(() =>
            {
                HelpViewModel viewModel = GetHelpViewModel(ShowHelpOkAction);
                aView.DataContext = viewModel;

                // Show dialog window.
                RootMainViewModel.ModalView = aView;
            }));

            RootMainViewModel.IsModalView = true;
        }

        /// <summary>
        /// Return the appropriate HelpViewModel
        /// </summary>
        /// <param name="aOkAction">Action to be performed when the user press the OK button in the dialog.</param>
        /// <returns></returns>
        protected virtual HelpViewModel GetHelpViewModel(Action aOkAction)
        {
            return new HelpViewModel(aOkAction);
        }

        public ConfCommonVM(ConfMenuMainVM rootMainViewModel)
        {
            RootMainViewModel = rootMainViewModel;
            PrintSummaryCommand = new RelayCommand(o => PrintSummary(o));
        }
    }
}
