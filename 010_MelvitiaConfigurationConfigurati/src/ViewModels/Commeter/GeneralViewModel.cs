/*
 * Backs the Commeter General page with the common configuration references and no extra logic.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    /// <summary>
    /// Class represents General settings
    /// </summary>
    public class GeneralViewModel : CommeterConfCommonVM
    {
        public GeneralViewModel(CommeterMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
