/*
 * Callback shape that receives a single OK action taking one object argument.
 */
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public delegate void DialogOkDelegate(Action<object> okAction);
}
