/*
 * Callback shape that receives yes, no and cancel actions, each taking an object.
 */
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public delegate void DialogYesNoCancelDelegate(Action<object> yesAction, Action<object> noAction, Action<object> cancelAction);
}
