/*
 * Callback shape that receives separate OK and cancel actions, each taking an object.
 */
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public delegate void DialogOkCancelDelegate(Action<object> okAction, Action<object> cancelAction);
}
