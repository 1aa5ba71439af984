/*
 * Base for multi-logger view models; it keeps the root main view model and exposes it already
 * typed for multi-logger use.
 */
using System.Windows;
using System.Xaml;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.ConfigurationGUI.Models;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.GUICompoment.CommonResources;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    public abstract class BasedOnMultiLoggerMainViewModel : BasedOnMainViewModel
    {
        /// <summary>
        /// The constructor only accepts a MultiLoggerMainViewModel, so this cast returns null only
        /// when null was passed in.
        /// </summary>
        public MultiLoggerMainViewModel RootMainViewModelML { get { return this.RootMainViewModel as MultiLoggerMainViewModel; } }

        public BasedOnMultiLoggerMainViewModel(MultiLoggerMainViewModel rootMainViewModel)
            : base(rootMainViewModel)
        {
            
        }
    }
}
