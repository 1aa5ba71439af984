/*
 * Gives a calculated channel a visible remove button and a command that frees it in the
 * configuration and drops it from the parent's list.
 */
using System.Windows;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ChannelViewModels
{
    /// <summary>
    /// A calculated channel (Output_Average, Behavioral). Removing it frees the channel again: formula 255,
    /// not measured, not recorded.
    /// </summary>
    public class CalculatedChannelVM : ChannelViewModel
    {
        public override Visibility RemoveBtnVisibility
        {
            get { return Visibility.Visible; }
        }

        public RelayCommand RemoveCommand { get; private set; }

        public CalculatedChannelVM(ChannelULogger chanConf, ConfigurationULogger conf, ConfMenuMainVM rootMainViewModel, ChannelsViewModel parent)
            : base(chanConf, conf, rootMainViewModel, parent)
        {
            RemoveCommand = new RelayCommand(o =>
            {
                Conf.FuncIsEditMode(() =>
                {
                    // The configuration is freed before the parent list changes; the other
                    // FuncIsEditMode callback does nothing.
                    ChanConf.Recalculation.Formula = 255;
                    ChanConf.Measuring = false;
                    ChanConf.Recording = false;
                    Parent.Channels.Remove(this);
                    // Recomputed after the freeing, so the add-channel flag reflects the
                    // configuration as changed here.
                    Parent.CanAddCalculatedChannel = Parent.GetNextChannel() != null;
                }, () => { });
            });
        }
    }
}
