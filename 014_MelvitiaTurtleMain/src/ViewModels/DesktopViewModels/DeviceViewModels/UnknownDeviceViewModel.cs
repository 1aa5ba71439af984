using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    /// <summary>
    /// A device whose type is not known yet (the wizard pings a connection through it); it has no jobs of its own.
    /// </summary>
    public class UnknownDeviceViewModel : DeviceViewModel
    {
        public UnknownDeviceViewModel(DeviceIdent deviceIdent)
            : base(deviceIdent)
        {
        }

        public override DevType Type { get { return CommunicationIdent.DevType; } }

        public override string Model { get { return "Unknown device"; } }

        public override void GetDeviceState() { }

        internal override void InitDownloadConfiguraionProcess() { }

        internal override void DownloadConfigurationCompleted(ProccesCompletedEventArg processData, TabItemViewModel confTab) { }

        internal override void InitWriteConfiguraionProcess() { }

        internal override ProccesCompletedEventArg GetEventArgsFromStartEdit(ProcessStartEditModeCompletedEventArgs eventArgs) { return null; }

        internal override void WriteConfigurationCompleted(ProccesCompletedEventArg e) { }
    }
}
