/*
 * Two configuration states, view at zero and edit at one.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public enum ConfigrationStateEnum
    {
        view = 0,
        edit = 1,
    }
}
