/*
 * Callback shape that receives a cancel action taking one object argument.
 */
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public delegate void DialogCancelDelegate(Action<object> cancelAction);
}
