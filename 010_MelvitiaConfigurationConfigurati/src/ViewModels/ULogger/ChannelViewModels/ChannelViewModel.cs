using System.Windows;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ChannelViewModels
{
    /// <summary>
    /// One ULogger channel in the channel list: its configuration, the view state (collapsed, edit, alarm 1/2)
    /// and, for calculated channels, the removal of the channel.
    /// </summary>
    public abstract class ChannelViewModel : ViewModelBase
    {
        private ChannelViewStateEnum state;

        public ChannelULogger ChanConf { get; private set; }
        public ConfigurationULogger Conf { get; private set; }
        public ConfMenuMainVM RootMainViewModel { get; private set; }
        public ChannelsViewModel Parent { get; private set; }

        public ChannelViewStateEnum State
        {
            get { return state; }
            set { state = value; OnPropertyChanged(nameof(State)); }
        }

        /// <summary>
        /// Only a calculated channel can be removed.
        /// </summary>
        public virtual Visibility RemoveBtnVisibility
        {
            get { return Visibility.Collapsed; }
        }

        public RelayCommand EditCommand { get; private set; }

        public ChannelViewModel(ChannelULogger chanConf, ConfigurationULogger conf, ConfMenuMainVM rootMainViewModel, ChannelsViewModel parent)
        {
            ChanConf = chanConf;
            Conf = conf;
            RootMainViewModel = rootMainViewModel;
            Parent = parent;
            state = ChannelViewStateEnum.Collapsed;
            EditCommand = new RelayCommand(o => State = State == ChannelViewStateEnum.Edit ? ChannelViewStateEnum.Collapsed : ChannelViewStateEnum.Edit);
        }

        public void RefreshRemoveBtnVisibility()
        {
            OnPropertyChanged(nameof(RemoveBtnVisibility));
        }
    }
}
