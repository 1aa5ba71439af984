/*
 * Runs a one-page wizard for choosing which devices get their own display. The constructor
 * preselects, through the NewDisplay flag, devices that are already displayed in the foreground;
 * the device page binds to those flags. Finish starts display for chosen devices that are not
 * displaying, brings chosen background displays to the foreground, closes the selected tab and
 * selects the display of the last chosen device.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Melvitia.GUICompoment.Wizard;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using System.Windows;
using System.Windows.Controls;


namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels
{
    class DisplayDetailViewModel : WizardViewModel, IDisposable
    {

        ContentControl selectDevicePage;
        DisplaysRootViewModel parent;

        public override bool CanNext
        {
            get { return false; }
        }

        public override bool CanBack
        {
            get { return false; }
        }

        public override bool CanFinish
        {
            // With a single page that is set in the constructor, finishing is available from the
            // start.
            get { return CurrentPage == selectDevicePage; }
        }

        public override string NextTitle
        {
            get { return "Next"; }
        }

        public override string BackTitle
        {
            get { return "Back"; }
        }

        public override string FinishTitle
        {
            get { return "Start displays"; }
        }

        public ObservableCollection<ItemViewModel> DevicesRoot
        {
            get { return ManageDeviceViewModelContainer.Instance.Devices.BindItemsVM; }
        }

        public DisplayDetailViewModel(DisplaysRootViewModel parent)
        {
            this.parent = parent;
            foreach (var deviceVM in ManageDeviceViewModelContainer.Instance.Devices.GetDevices())
            {
                // For example, a device displayed in the foreground starts checked, while one
                // displayed on background or not displayed starts unchecked.
                if (deviceVM is IDisplay)
                    (deviceVM as IDisplay).NewDisplay = (deviceVM as IDisplay).IsDisplay && !(deviceVM as IDisplay).DisplayOnBackground; 
            }

             selectDevicePage = new Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails.SelectDevicesPnl();
            CurrentPage = selectDevicePage;
        }

        /// <summary>
        /// A single page, so back and next have nothing to do.
        /// </summary>
        public override void BackPage()
        {

        }

        public override void NextPage()
        {

        }
        
        public override void Finish()
        {
            ItemViewModel lastDisplayViewModel = null;

            // Visits every device with NewDisplay set, including ones already displayed in the
            // foreground, which pass both branches unchanged but still become the last chosen
            // item.
            foreach (IDisplay displayViewModel in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplay).Where(w => (w as IDisplay).NewDisplay))
            {
                // A new display is started with false and this wizard's parent root.
                if (!displayViewModel.IsDisplay)
                    displayViewModel.StartDisplay(false, parent);
                else if (displayViewModel.DisplayOnBackground)
                    displayViewModel.DisplayOnBackground = false;

                lastDisplayViewModel = displayViewModel as ItemViewModel;
            }

            parent.RemoveTabItem(parent.SelectedTab);

            // Selects the display owned by the last chosen device. When nothing was chosen, the
            // lookup searches for a display whose owner is null.
            DisplayViewModel lastDisplay = ManageDeviceViewModelContainer.Instance.Displays.GetDisplays().FirstOrDefault(w => w.OwnerDeviceViewModel == lastDisplayViewModel);
            if (lastDisplay != null)
                lastDisplay.IsSelected = true;
        }

        /// <summary>
        /// Only releases the parent; the NewDisplay flags stay on the devices.
        /// </summary>
        public void Dispose()
        {
            parent = null;
        }
    }
}
