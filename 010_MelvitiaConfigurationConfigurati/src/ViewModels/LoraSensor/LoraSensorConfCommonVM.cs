/*
 * Serves as the base for the LoRa sensor page view models. It adds typed views of the shared root
 * data and root view model, plus the device model name.
 */
using System.Windows.Controls;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;
using Melvitia.GUICompoment.GUICompomentBasic.Menu;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.VisionDataModel;
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor
{
    public class LoraSensorConfCommonVM : ConfCommonVM
    {
        public ConfigurationLoraSensor DataLora
        {
            // The 'as' cast yields null when Data is not a ConfigurationLoraSensor, and every
            // member that dereferences DataLora depends on that not happening.
            get { return (Data as ConfigurationLoraSensor); }
        }

        public LoraSensorMenuMainVM RootLoraSensorMainVM
        {
            get { return (RootMainViewModel as LoraSensorMenuMainVM); }
        }

        public string DeviceModel
        {
            // Kind is cast to ushort and used as the key into the root's device type names.
            get { return RootMainViewModel.VisionDM.DeviceTypesNames.GetName((ushort)DataLora.Kind); }
        }

        public LoraSensorConfCommonVM(LoraSensorMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
        }
    }
}
