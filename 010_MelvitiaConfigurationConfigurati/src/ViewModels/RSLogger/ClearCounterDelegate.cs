/*
 * Parameterless callback shape for clearing a counter, returning nothing.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    public delegate void ClearCounterDelegate();
}
