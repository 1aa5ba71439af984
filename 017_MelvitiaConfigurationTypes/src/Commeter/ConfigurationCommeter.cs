/*
 * Holds a Commeter configuration: a channel list plus record mode and temperature probe type, each
 * raising PropertyChanged only on a real change. Its overrides return fixed values, so writing a
 * conf never asks to erase records and no channel gets an extended or binary description.
 */
using System.Collections.Generic;

namespace Melvitia.Configuration.Types.Commeter
{
    /// <summary>
    /// Configuration of a Commeter (pressure/temperature meter): its channels, record mode and the
    /// probe type of its temperature inputs.
    /// </summary>
    public class ConfigurationCommeter : Configuration
    {
        /// <summary>
        /// Each name equals its property name, so listeners matching PropertyChanged by name see
        /// the change.
        /// </summary>
        private const string RECORD_MODE = "RecordMode";
        private const string TEMPERATURE_INPUTS_TYPE = "TemperatureInputsType";

        /// <summary>
        /// Starts empty rather than null, so channels can be added at once.
        /// </summary>
        public List<ChannelCommeter> Channels { get; set; } = new List<ChannelCommeter>();

        private RecordTypeCommeterEnum recordMode;
        public RecordTypeCommeterEnum RecordMode
        {
            get { return this.recordMode; }
            set { if (recordMode != value) { recordMode = value; OnPropertyChanged(RECORD_MODE); } }
        }

        private CommeterTemperatureProbeTypeEnum temperatureInputsType;
        public CommeterTemperatureProbeTypeEnum TemperatureInputsType
        {
            get { return this.temperatureInputsType; }
            set { if (temperatureInputsType != value) { temperatureInputsType = value; OnPropertyChanged(TEMPERATURE_INPUTS_TYPE); } }
        }

        public override bool IsNeedEraseRecord(Configuration conf)
        {
            return false;
        }

        public override string GetChannelDescriptionExt(byte channelNumber)
        {
            return "";
        }

        public override bool GetChannelBinaryDescription(byte channelNumber, out string trueDesc, out string falseDesc)
        {
            trueDesc = "";
            falseDesc = "";
            // Returning false with empty texts tells callers that no channel has a binary
            // description.
            return false;
        }
    }
}
