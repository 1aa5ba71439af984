/*
 * Keeps a WPF ContentControl supplied by the caller and exposes it through a Content property that
 * raises change notification, so a bound view can show whatever panel was passed in. The
 * MultiLoggerConfCommonVM base receives the root menu view model and supplies the rest of the
 * behavior.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.InputViews;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Types.Multilogger;
using Melvitia.Configuration.Types;
using Melvitia.ServiceUtils.EventHandlers;
using System.Windows.Controls;
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    public class FactoryDefaultViewModel : MultiLoggerConfCommonVM
    {
        #region Fields
        private ContentControl content;
        #endregion Fields

        #region Properties

        public ContentControl Content
        {
            get { return content; }
            set
            {
                content = value;
                OnPropertyChanged("Content");
            }
        }

        #endregion Properties

        public FactoryDefaultViewModel(MultiLoggerMenuMainVM rootMainViewModel, ContentControl aContent) : base(rootMainViewModel)
        {
            // Assigning through the property rather than the field raises the Content change
            // notification during construction.
            Content = aContent;
        }
    }
}
