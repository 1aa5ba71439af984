/*
 * Backs the simple view and holds the channels view model that the root shares with the channels
 * page.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor
{
    public class LoraSimpleVM : LoraSensorConfCommonVM
    {
        public ChannelsViewModel ChannelsVM { get; private set; }
        public LoraSimpleVM(LoraSensorMenuMainVM aRootMainVM, ChannelsViewModel channelsVM) : base(aRootMainVM)
        {
            this.ChannelsVM = channelsVM;
        }
    }
}
