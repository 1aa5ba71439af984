/*
 * Adds nothing to the base channel view model. The constructor passes its arguments straight on,
 * so these channels behave exactly like the base.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor.ChannelViewModels
{
    public class ExtTempProbeChannelViewModel: ChannelViewModel
	{
		#region Constructor and Destructor
		public ExtTempProbeChannelViewModel(ChannelLoraSensor aChan, ConfigurationLoraSensor aConf, ConfMenuMainVM aRootMainViewModel, LoraSensorConfCommonVM aParentVM)
			:base(aChan, aConf, aRootMainViewModel, aParentVM)
		{
		}
		#endregion
	}
}
