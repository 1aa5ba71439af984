/*
 * Binds a binary input channel of a logger configuration to the view, adding a recording switch
 * and an external-signal polarity choice to the shared behaviour in ChannelViewModel.
 * RecordEnabled writes the channel's Recording flag directly, without the conflict check of the
 * base Recording setter. Its change notification is raised from the channel's own Recording change
 * event, forwarded in aChanConf_PropertyChanged, rather than from the setter.
 */
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    public class BinarChannelViewModel : ChannelViewModel
    {
        public bool RecordEnabled
        {
            get
            {
                return ChanConf.Recording;
            }
            set
            {
                ChanConf.Recording = value;
                // For the rsLgF6 configuration kind the flag is mirrored onto the first other
                // channel whose input type is binar. When no such channel exists, FirstOrDefault
                // yields null and only this channel changes.
                if (Conf.Kind == CMTFileKind.rsLgF6)
                {
                    var c5 = Conf.Channels.FirstOrDefault(o => o.Number != ChanConf.Number && o.InputType.Equals(InputTypeEnum.binar));
                    if (c5 != null) c5.Recording = value;
                }
            }
        }

        public bool ExternalSignalPolarity
        {
            get
            {
                // Polarity is stored on the whole configuration, not on the channel. True maps to
                // logical1 and false to logical0, and any other stored value reads as false.
                return Conf.ExternalSignalPolarity == Types.ExternalSignalPolarityEnum.logical1;
            }
            set
            {
                if (value)
                {
                    Conf.ExternalSignalPolarity = Types.ExternalSignalPolarityEnum.logical1;
                }
                else
                {
                    Conf.ExternalSignalPolarity = Types.ExternalSignalPolarityEnum.logical0;
                }
            }
        }

        public bool ExternalSignalPolarityVisibility
        {
            get
            {
                // Shown only for channel number 4 while the configuration is controlled by an
                // external signal. No change notification is raised for this property here.
                return ChanConf.Number == 4 && Conf.IsControlledByExternalSignal;
            }
        }

        public BinarChannelViewModel(ChannelRSLogger aChanConf, 
            ConfigurationRSLogger aConf, 
            ConfMenuMainVM aRootMainViewModel):base(aChanConf, aConf, aRootMainViewModel)
        {
            aChanConf.PropertyChanged += aChanConf_PropertyChanged;
        }

        private void aChanConf_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Recording")
            {
                OnPropertyChanged("RecordEnabled");
            }
        }
    }
}
