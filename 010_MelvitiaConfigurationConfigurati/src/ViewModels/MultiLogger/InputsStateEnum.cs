/*
 * Four inputs states, list, init, edit and addCalc, numbered zero to three.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    public enum InputsStateEnum
    {
        list = 0,
        init = 1,
        edit = 2,
        addCalc = 3,
    }
}
