using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    /// <summary>
    /// Commeter conf common vm
    /// It contains common references
    /// </summary>
    public class CommeterConfCommonVM : ConfCommonVM
    {
        /// <summary>
        /// Configuration data
        /// </summary>
        public new ConfigurationCommeter ConfData
        {
            get
            {
                return Data as ConfigurationCommeter;
            }
        }

        /// <summary>
        /// Main view model 
        /// </summary>
        public CommeterMenuMainVM RootCommeterMainVM
        {
            get { return RootMainViewModel as CommeterMenuMainVM; }
        }

        /// <summary>
        /// Device type get as string
        /// </summary>
        public string Model
        {
            get
            {
                return RootMainViewModel.VisionDM.DeviceTypesNames.GetName((ushort)ConfData.Kind);
            }
        }

        #region Constructor

        public CommeterConfCommonVM(CommeterMenuMainVM rootMainViewModel) : base(rootMainViewModel) { }

        #endregion Constructor
    }
}
