/*
 * Callback shape that takes one object parameter directly and returns nothing.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public delegate void DialogOkDelegateParam(object param);
}
