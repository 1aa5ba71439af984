/*
 * View model for the pressure input that adds no members of its own; it passes the root view model
 * and device input straight to the Input1to6ViewModel constructor, so all behaviour is inherited
 * unchanged.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.Ranges;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelsViewModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Settings;
using Melvitia.Types;
using Microsoft.Win32;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels
{
    internal class PressInputViewModel : Input1to6ViewModel
    {
        public PressInputViewModel(
            MultiLoggerMenuMainVM rootMainViewModel, DeviceInput input)
            : base(rootMainViewModel, input)
        {
        }
    }
}
