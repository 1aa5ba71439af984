namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    /// <summary>
    /// Summary page: the whole configuration read through DataUL.
    /// </summary>
    public class SummaryViewModel : ULoggerConfCommonVM
    {
        public SummaryViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
