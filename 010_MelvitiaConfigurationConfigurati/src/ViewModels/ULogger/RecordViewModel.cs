namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    /// <summary>
    /// Record page: record mode, interval and write method bound through DataUL, the option lists from the ULogger ranges.
    /// </summary>
    public class RecordViewModel : ULoggerConfCommonVM
    {
        public RecordViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
