using Melvitia.Configuration.Types.RSLogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    /// <summary>
    /// Base of the RSLogger pages: the RSLogger configuration and the root view model.
    /// </summary>
    public class RSLoggerConfCommonVM : ConfCommonVM
    {
        /// <summary>
        /// Configuration data
        /// </summary>
        public ConfigurationRSLogger ConfData
        {
            get { return Data as ConfigurationRSLogger; }
        }

        /// <summary>
        /// Main view model
        /// </summary>
        public RSLoggerMenuMainVM RootRSLoggerMainVM
        {
            get { return RootMainViewModel as RSLoggerMenuMainVM; }
        }

        /// <summary>
        /// Device type get as string
        /// </summary>
        public string Model
        {
            get { return RootMainViewModel.VisionDM.DeviceTypesNames.GetName((ushort)ConfData.Kind); }
        }

        public RSLoggerConfCommonVM(RSLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel) { }
    }
}
