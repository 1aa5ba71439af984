namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    /// <summary>
    /// Security page of the Commeter editor. The Commeter configuration holds no security settings in any
    /// file, so the page shows the device model only.
    /// </summary>
    public class SecurityViewModel : CommeterConfCommonVM
    {
        public SecurityViewModel(CommeterMenuMainVM rootMainViewModel) : base(rootMainViewModel) { }
    }
}
