using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    /// <summary>
    /// How a dialog was closed: true for OK, false for Cancel.
    /// </summary>
    public class DialogReturnEventArgs : EventArgs
    {
        public bool ReturnValue { get; set; }
    }
}
