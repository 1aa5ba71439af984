/*
 * View model for the simple Sigfox view that exposes the shared channel collection alongside the
 * common SGX sensor properties.
 */
using Melvitia.Configuration.Types.SgxSensor;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor
{
    public class SigfoxSimpleVM : SgxSensorConfCommonVM
    {
        public ChannelsViewModel ChannelsVM { get; private set; }

        public SigfoxSimpleVM(SgxSensorMenuMainVM aRootMainVM, ChannelsViewModel channelsVM) : base(aRootMainVM)
        {
            ChannelsVM = channelsVM;
        }
    }
}
