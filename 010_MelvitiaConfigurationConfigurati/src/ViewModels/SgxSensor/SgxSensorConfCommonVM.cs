using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.GUICompoment.GUICompomentBasic.Menu;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Reports;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor
{
    /// <summary>
    /// 
    /// Společná vlastnosti a chování pro všechny ramky Základního Menu konfigurace
    /// 
    /// </summary>
    public class SgxSensorConfCommonVM : ConfCommonVM
    {
        #region  Public, ViewCommonModel members

        ///<summary>
        /// Typovaný datový kontext
        ///</summary>
        public ConfigurationSgxSensor DataSgx => Data as ConfigurationSgxSensor;

        ///<summary>
        /// Root Main View Model
        ///</summary>
        public SgxSensorMenuMainVM RootSgxSensorMainVM => RootMainViewModel as SgxSensorMenuMainVM;

        /// <summary>
        /// Název modelu zařízení
        /// </summary>
        public string DeviceModel => RootMainViewModel.VisionDM.DeviceTypesNames.GetName((ushort)DataSgx.Kind);
        #endregion

        /// <summary>
        /// Main Constructor
        /// </summary>
        public SgxSensorConfCommonVM(SgxSensorMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {

        }
    }
}
