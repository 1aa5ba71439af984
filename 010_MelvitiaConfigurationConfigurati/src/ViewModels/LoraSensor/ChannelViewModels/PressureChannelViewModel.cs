/*
 * Adds nothing to the base channel view model. The constructor passes its arguments straight on,
 * so these channels get the same alarms, commands and summaries as the base.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor.ChannelViewModels
{
    public class PressureChannelViewModel: ChannelViewModel
	{
		#region Constructor and Destructor
		public PressureChannelViewModel(ChannelLoraSensor aChan, ConfigurationLoraSensor aConf, ConfMenuMainVM aRootMainViewModel, LoraSensorConfCommonVM aParentVM)
			:base(aChan, aConf, aRootMainViewModel, aParentVM)
		{
		}
		#endregion
	}
}
