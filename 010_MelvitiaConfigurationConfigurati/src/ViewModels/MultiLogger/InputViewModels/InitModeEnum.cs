/*
 * Simple or advanced init mode, at zero and one.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels
{
    public enum InitModeEnum
    {
        simple = 0,
        advanced = 1
    }
}
