/*
 * Base for a Multilogger input page that owns the view models of the channels measured on that
 * input. The channel list is changed under lockerChannels, and ChannelsClone copies it under the
 * same lock. AddChannel points each channel back to this input, and RemoveChannel recomputes
 * IsSet. The flag and description setters raise PropertyChanged only when the value actually
 * changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelsViewModel;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels
{
    /// <summary>
    /// One input of the Multilogger (probe inputs, pressure, CO2, or the calculated channels) with the channels it measures.
    /// </summary>
    public abstract class InputViewModel : MultiLoggerConfCommonVM
    {
        protected ObservableCollection<ChannelViewModel> channels;
        protected object lockerChannels;
        private bool isSet;
        private bool isCounter;
        private bool isBinar;
        private string binaryStateTrueDescription;
        private string binaryStateFalseDescription;

        /// <summary>
        /// The device input, null for the calculated channels.
        /// </summary>
        public DeviceInput InputData { get; private set; }

        public ObservableCollection<ChannelViewModel> Channels { get { return channels; } }

        /// <summary>
        /// A copy of the channel list, safe to enumerate while channels are added or removed.
        /// </summary>
        public List<ChannelViewModel> ChannelsClone
        {
            get
            {
                lock (lockerChannels)
                {
                    return channels.ToList();
                }
            }
        }

        public bool IsSet
        {
            get { return isSet; }
            set { if (isSet != value) { isSet = value; OnPropertyChanged(nameof(IsSet)); } }
        }

        public bool IsCounter
        {
            get { return isCounter; }
            set { if (isCounter != value) { isCounter = value; OnPropertyChanged(nameof(IsCounter)); } }
        }

        public bool IsBinar
        {
            get { return isBinar; }
            set { if (isBinar != value) { isBinar = value; OnPropertyChanged(nameof(IsBinar)); } }
        }

        public string BinaryStateTrueDescription
        {
            get { return binaryStateTrueDescription; }
            set { if (binaryStateTrueDescription != value) { binaryStateTrueDescription = value; OnPropertyChanged(nameof(BinaryStateTrueDescription)); } }
        }

        public string BinaryStateFalseDescription
        {
            get { return binaryStateFalseDescription; }
            set { if (binaryStateFalseDescription != value) { binaryStateFalseDescription = value; OnPropertyChanged(nameof(BinaryStateFalseDescription)); } }
        }

        public InputViewModel(MultiLoggerMenuMainVM rootMainViewModel) : this(rootMainViewModel, null)
        {
        }

        public InputViewModel(MultiLoggerMenuMainVM rootMainViewModel, DeviceInput input) : base(rootMainViewModel)
        {
            // InputData is null for the calculated channels, so code that reads InputData.Probe
            // must check it first.
            InputData = input;
            lockerChannels = new object();
            channels = new ObservableCollection<ChannelViewModel>();
        }

        public void AddChannel(ChannelViewModel channel)
        {
            lock (lockerChannels)
            {
                // The back reference is set before the add, so CollectionChanged handlers already
                // see the channel's input.
                channel.InputViewModel = this;
                channels.Add(channel);
            }
        }

        public void RemoveChannel(ChannelViewModel channel)
        {
            lock (lockerChannels)
            {
                channels.Remove(channel);
            }
            // This is read outside the lock. The input stays set while any channel remains or its
            // probe value is non-zero. Example: removing the last channel of an input whose probe
            // value is 0 clears IsSet. For the calculated channels, which have no InputData, only
            // the channel count decides.
            IsSet = channels.Count > 0 || (InputData != null && InputData.Probe.DataValue != 0);
        }
    }
}
