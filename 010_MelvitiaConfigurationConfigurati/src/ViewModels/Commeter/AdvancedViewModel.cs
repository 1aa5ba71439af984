/*
 * Exposes the temperature probe type of a Commeter configuration to the Advanced page binding. The
 * property reads and writes the setting straight on the shared configuration object, so a change
 * made here is seen by every other view model that holds the same data.
 */
using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    /// <summary>
    /// View model of to Commeter config Advanced page
    /// </summary>
    public class AdvancedViewModel : CommeterConfCommonVM
    {
        /// <summary>
        /// The setter returns early when the value is unchanged, so re-selecting the current probe
        /// type raises no PropertyChanged event.
        /// </summary>
        public CommeterTemperatureProbeTypeEnum ChannelTemperatureInputType
        {
            get
            {
                return ((ConfigurationCommeter)Data).TemperatureInputsType;
            }
            set
            {
                if (((ConfigurationCommeter)Data).TemperatureInputsType == value)
                {
                    return;
                }
                ((ConfigurationCommeter)Data).TemperatureInputsType = value;
                OnPropertyChanged("ChannelTemperatureInputType");
            }
        }

        #region Constructor

        public AdvancedViewModel(CommeterMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }

        #endregion Constructor
    }
}
