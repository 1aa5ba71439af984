/*
 * Adds nothing to the base channel view model. The constructor forwards all four arguments, so a
 * CO2 channel gets the same alarm panels, commands and summary notices.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;
using Melvitia.Configuration.Types.Ranges;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor.ChannelViewModels
{
    public class CO2ChannelViewModel: ChannelViewModel
	{
		#region Constructor and Destructor
		public CO2ChannelViewModel(ChannelLoraSensor aChan, ConfigurationLoraSensor aConf, ConfMenuMainVM aRootMainViewModel, LoraSensorConfCommonVM aParentVM)
			:base(aChan, aConf, aRootMainViewModel, aParentVM)
		{
		}
		#endregion
	}
}
