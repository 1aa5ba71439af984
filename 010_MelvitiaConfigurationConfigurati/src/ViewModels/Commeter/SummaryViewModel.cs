namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    /// <summary>
    /// Summary page of the Commeter editor: the model, record mode and channels (those of
    /// <see cref="CommeterMenuMainVM.ChannelsVM"/>), printed through PrintSummaryCommand.
    /// </summary>
    public class SummaryViewModel : CommeterConfCommonVM
    {
        public SummaryViewModel(CommeterMenuMainVM rootMainViewModel) : base(rootMainViewModel) { }
    }
}
