/*
 * A settings viewmodel that gives bound views typed access to the multilogger configuration and
 * the multilogger root menu. It also republishes changes of the XPort net mask as
 * NetMaskIPVisible.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    public class MultiLoggerConfCommonVM : ConfCommonVM
    {
        public ConfigurationMultiLogger DataML => Data as ConfigurationMultiLogger;
        public MultiLoggerMenuMainVM RootMultiLoggerMainVM => RootMainViewModel as MultiLoggerMenuMainVM;
        /// <summary>
        /// True whenever the mask string differs from this exact literal, so any other text,
        /// including an empty string, makes the field visible.
        /// </summary>
        public bool NetMaskIPVisible { get => DataML.XPort.NetMask != "255.255.255.255"; }

        private void XportPropChangedEventHandler(object o, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(XPort.NetMask))
            {
                OnPropertyChanged(nameof(NetMaskIPVisible));
            }
        }

        public MultiLoggerConfCommonVM(MultiLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
            // Subscribes to the XPort object present at construction, so edits to its NetMask make
            // bindings re-read NetMaskIPVisible.
            DataML.XPort.PropertyChanged += XportPropChangedEventHandler;
        }
    }
}
