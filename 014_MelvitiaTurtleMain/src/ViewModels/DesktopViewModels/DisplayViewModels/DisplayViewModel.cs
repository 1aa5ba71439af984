using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels
{
    /// <summary>
    /// A device's online display in the displays tree; its tabs show the device's display controller.
    /// </summary>
    public abstract class DisplayViewModel : ItemViewModel
    {
        protected DisplayViewModel(DeviceViewModel ownerDeviceViewModel)
        {
            this.OwnerDeviceViewModel = ownerDeviceViewModel;
            this.CloseDisplayCommand = new RelayCommand(o => this.CloseDisplay());
        }

        public DeviceViewModel OwnerDeviceViewModel { get; private set; }

        public string Title
        {
            get { return this.OwnerDeviceViewModel.Desc; }
        }

        public RelayCommand CloseDisplayCommand { get; private set; }

        /// <summary>Closes the display: the device stops its display (unless a custom display still takes its data)</summary>
        public void CloseDisplay()
        {
            var display = this.OwnerDeviceViewModel as IDisplay;
            if (display != null && display.DisplayPart != null)
                display.DisplayPart.RemoveDisplayItem();
        }
    }
}
