/*
 * Callback shape that receives yes and no actions, each taking an object.
 */
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public delegate void DialogYesNoDelegate(Action<object> yesAction, Action<object> noAction);
}
