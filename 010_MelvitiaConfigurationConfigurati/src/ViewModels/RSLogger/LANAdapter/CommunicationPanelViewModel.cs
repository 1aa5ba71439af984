namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter
{
    /// <summary>
    /// Communication panel: no file names a setting of its own, so it is never shown.
    /// </summary>
    public class CommunicationPanelViewModel : BasePanelViewModel
    {
        public override bool IsVisible
        {
            get { return false; }
        }

        public override bool IsValid
        {
            get { return true; }
        }
    }
}
