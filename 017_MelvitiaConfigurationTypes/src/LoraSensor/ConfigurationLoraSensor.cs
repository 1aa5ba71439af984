using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Configuration.Types.LoraSensor
{
    /// <summary>
    /// Configuration of one LoraSensor device: measurement and message sending intervals, the
    /// pressure correction and the list of channel configurations.
    /// </summary>
    public class ConfigurationLoraSensor : Configuration
    {
        private int pressCorr;
        /// <summary>
        /// Pressure correction in tenths of hPa.
        /// </summary>
        public int PressureCorrection
        {
            get { return pressCorr; }
            set
            {
                if (pressCorr == value) return;
                pressCorr = value;
                OnPropertyChanged("PressureCorrection");
            }
        }

        private byte measInterval;
        /// <summary>
        /// Measurement interval code, a key of the ranges model's MeasurementIntervalList.
        /// </summary>
        public byte MeasInterval
        {
            get { return measInterval; }
            set
            {
                if (measInterval == value) return;
                measInterval = value;
                OnPropertyChanged("MeasInterval");
            }
        }

        private byte sendingInterval;
        /// <summary>
        /// Message sending interval code, a key of the ranges model's MsgSendingIntervalList.
        /// </summary>
        public byte MsgSendingInterval
        {
            get { return sendingInterval; }
            set
            {
                if (sendingInterval == value) return;
                sendingInterval = value;
                OnPropertyChanged("MsgSendingInterval");
            }
        }

        List<ChannelLoraSensor> channels;
        /// <summary>
        /// Channel configurations
        /// </summary>
        public List<ChannelLoraSensor> Channels
        {
            get { return channels; }
            set { channels = value; }
        }

        private void InitializeMembers()
        {
            this.DeviceDescription = "";
            this.TimeClock = DateTime.Now;
            this.RelatedSystemTimeClock = DateTime.Now;
            this.pressCorr = 0;
            this.measInterval = 0;
            this.sendingInterval = 0;
            this.channels = new List<ChannelLoraSensor>();
        }

        /// <summary>
        /// LoraSensor channels are not binary: the texts are "1" and "0" and false is returned.
        /// </summary>
        public override bool GetChannelBinaryDescription(byte channelNumber, out string trueDesc, out string falseDesc)
        {
            trueDesc = "1";
            falseDesc = "0";
            return false;
        }

        /// <summary>
        /// Returns the channel's type name, or an empty string when no channel has this number.
        /// </summary>
        public override string GetChannelDescriptionExt(byte channelNumber)
        {
            var vTmpChannel = Channels.FirstOrDefault(ch => ch.Number == channelNumber);

            if (vTmpChannel == null) return "";

            return vTmpChannel.Type.ToString();
        }

        public override bool IsNeedEraseRecord(Configuration conf)
        {
            return false;
        }

        public ConfigurationLoraSensor()
        {
            InitializeMembers();
        }
    }
}
