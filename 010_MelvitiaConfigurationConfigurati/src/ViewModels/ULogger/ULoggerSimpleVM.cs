/*
 * Gives the simple ULogger view access to the channels, GPRS-sending and date-time view models
 * already created by the non-CO2 branch of ULoggerMenuMainVM. The simple view therefore binds to
 * the same instances as the full menu pages. The root view model goes to the ULoggerConfCommonVM
 * base, and the three references are stored exactly as passed.
 */
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels;
using Melvitia.GUICompoment.GUICompomentBasic.Menu;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels;
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Ranges.ULogger;
using Melvitia.Configuration.Types.ULogger;
using System.Windows;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger;
using Melvitia.Configuration.ConfigurationGUI.Views.Common;
using Melvitia.VisionCommon;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Common;
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.Views.Common;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.AlarmViews;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.GeneralViews;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.ModemViews;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.AlarmViewModels;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.CO2MonitorVMs;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.CO2MonitorViews;
using System.Windows.Controls;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    public class ULoggerSimpleVM : ULoggerConfCommonVM
    {
        public ChannelsViewModel ChannelsVM { get; set; }

        public ModemGprsSendingViewModel ModemGprsSendingVM { get; set; }

        public GeneralDateTimeViewModel GeneralDateTimeVM { get; set; }

        /// <summary>
        /// No null checks are made. ModemGprsSendingVM is null when the device has no modem or the
        /// GPRS pages were skipped for old firmware.
        /// </summary>
        public ULoggerSimpleVM(ULoggerMenuMainVM aRootMainVM, ChannelsViewModel channelsVM, ModemGprsSendingViewModel modemGprsSendingVM, GeneralDateTimeViewModel generalDateTimeVM) : base(aRootMainVM)
        {
            ChannelsVM = channelsVM;
            ModemGprsSendingVM = modemGprsSendingVM;
            GeneralDateTimeVM = generalDateTimeVM;
        }       
    }
}
