namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    /// <summary>
    /// Класс модели представления для вкладки "Общие"
    /// </summary>
    public class GeneralViewModel : RSLoggerConfCommonVM
    {
        public GeneralViewModel(RSLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
        }
    }
}
