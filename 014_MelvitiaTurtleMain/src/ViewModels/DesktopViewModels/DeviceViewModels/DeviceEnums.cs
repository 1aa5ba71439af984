namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    /// <summary>What the device wizard does</summary>
    public enum DeviceDetailStateEnum
    {
        New,
        Edit,
        NewInGroup
    }

    /// <summary>Where the wizard puts a new device</summary>
    public enum DeviceToGroupEnum
    {
        None,
        Select,
        New
    }
}
