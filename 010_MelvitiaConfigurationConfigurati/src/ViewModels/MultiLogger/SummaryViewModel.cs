namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    /// <summary>
    /// Summary page: the whole configuration read through DataML, refreshed each time the page is selected.
    /// </summary>
    public class SummaryViewModel : MultiLoggerConfCommonVM
    {
        public SummaryViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }

        public void OnSelectMenuItem()
        {
            OnPropertyChanged(nameof(DataML));
        }
    }
}
