using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    /// <summary>
    /// Common properties of the ULogger pages: the ULogger configuration and the root view model.
    /// </summary>
    public class ULoggerConfCommonVM : ConfCommonVM
    {
        /// <summary>
        /// ULogger configuration
        /// </summary>
        public ConfigurationULogger DataUL => Data as ConfigurationULogger;

        /// <summary>
        /// Root main view model
        /// </summary>
        public ULoggerMenuMainVM RootULoggerMainVM => RootMainViewModel as ULoggerMenuMainVM;

        /// <summary>
        /// Device model name
        /// </summary>
        public string DeviceModel => RootMainViewModel.VisionDM.DeviceTypesNames.GetName((ushort)DataUL.Kind);

        public ULoggerConfCommonVM(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
