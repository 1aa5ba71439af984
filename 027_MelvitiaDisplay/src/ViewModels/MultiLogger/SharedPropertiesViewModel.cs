/*
 * Abstract base for the multilogger view models. It stores the main dispatcher, display model and
 * graph view model passed to its constructor, and requires each subclass to implement Dispose.
 */
using Melvitia.GUICompoment.MVVMCommon;

using Melvitia.Display.Models;
using System.Windows.Threading;
using System;

namespace Melvitia.Display.ViewModels.MultiLogger
{
    public abstract class SharedPropertiesViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Given to subclasses so they can post work to the UI thread, as ChannelViewModel does
        /// when disposing its graph view.
        /// </summary>
        protected Dispatcher mainDispatcher;

        public DisplayModel DisplayModel { get; protected set; }
        public GraphViewModel GraphViewModel { get; protected set; }

        public abstract void Dispose();

        public SharedPropertiesViewModel(Dispatcher aMainDispatcher, DisplayModel aDisplayModel, GraphViewModel aGraphViewModel)
        {
            mainDispatcher = aMainDispatcher;
            DisplayModel = aDisplayModel;
            GraphViewModel = aGraphViewModel;
        }
    }
}
