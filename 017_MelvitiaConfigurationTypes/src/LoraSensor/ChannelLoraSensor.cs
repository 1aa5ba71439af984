using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Configuration.Types.LoraSensor
{
    /// <summary>
    /// LoraSensor channel configuration class.
    /// </summary>
    public class ChannelLoraSensor : ModelBase, IChannel
    {
        private int dataFormat;
        /// <summary>
        /// Format of channel values (1, 10, 100, 1000); the alarms' hysteresis steps follow it.
        /// </summary>
        public int DataFormat
        {
            get { return dataFormat; }
            set
            {
                if (dataFormat == value) return;
                dataFormat = value;
                foreach (AlarmLoraSensor alarm in Alarms)
                {
                    alarm.DataFormat = value;
                }
                OnPropertyChanged("DataFormat");
            }
        }

        private byte number;
        public byte Number
        {
            get { return number; }
            set { if (number == value) return; number = value; OnPropertyChanged("Number"); }
        }

        private bool recording;
        /// <summary>
        /// The channel records (and its values are sent).
        /// </summary>
        public bool Recording
        {
            get { return recording; }
            set { if (recording == value) return; recording = value; OnPropertyChanged("Recording"); }
        }

        /// <summary>
        /// Type of channel (see LoraSensorChannelTypeEnum enumeration class).
        /// </summary>
        public LoraSensorChannelTypeEnum Type { get; set; }

        /// <summary>
        /// Physical unit of the channel values.
        /// </summary>
        public string PhysicalUnit { get; set; }

        #region Probe Correction
        private float cableResistance;
        /// <summary>
        /// Cable resistance correction of probe
        /// </summary>
        public float CableResistance
        {
            get { return cableResistance; }
            set { if (cableResistance == value) return; cableResistance = value; OnPropertyChanged("CableResistance"); }
        }

        private byte cableLength;
        /// <summary>
        /// Length of the probe cable (m).
        /// </summary>
        public byte CableLength
        {
            get { return cableLength; }
            set { if (cableLength == value) return; cableLength = value; OnPropertyChanged("CableLength"); }
        }

        private float cableCross;
        /// <summary>
        /// Cross section of the probe cable (mm2).
        /// </summary>
        public float CableCross
        {
            get { return cableCross; }
            set { if (cableCross == value) return; cableCross = value; OnPropertyChanged("CableCross"); }
        }

        private CableCorrectionModeEnum cableCorrectionMode;
        /// <summary>
        /// Correction on Cable resistance or properties
        /// </summary>
        public CableCorrectionModeEnum CableCorrectionMode
        {
            get { return cableCorrectionMode; }
            set { if (cableCorrectionMode == value) return; cableCorrectionMode = value; OnPropertyChanged("CableCorrectionMode"); }
        }

        private CableCorrectionProbeEnum cableCorrectionProbeID;
        /// <summary>
        /// Specification of type of temperature sensors.
        /// </summary>
        public CableCorrectionProbeEnum CableCorrectionProbeID
        {
            get { return cableCorrectionProbeID; }
            set { if (cableCorrectionProbeID == value) return; cableCorrectionProbeID = value; OnPropertyChanged("CableCorrectionProbeID"); }
        }
        #endregion Probe Correction

        /// <summary>
        /// The two alarms of the channel.
        /// </summary>
        public AlarmLoraSensor[] Alarms { get; set; }

        private void InitializeMembers()
        {
            this.cableCorrectionMode = CableCorrectionModeEnum.resistance;
            this.cableResistance = 0;
            this.cableLength = 0;
            // Default wire cross-section is 0.34 mm2.
            this.cableCross = 0.34f;
            this.cableCorrectionProbeID = CableCorrectionProbeEnum.probe2061;
            this.dataFormat = 10;
        }

        /// <summary>
        /// New instance of the ChannelLoraSensor class, with its two alarms.
        /// </summary>
        /// <param name="aParentConfiguration">Configuration holding the channel.</param>
        public ChannelLoraSensor(Configuration aParentConfiguration)
        {
            InitializeMembers();
            Alarms = new AlarmLoraSensor[] { new AlarmLoraSensor(aParentConfiguration), new AlarmLoraSensor(aParentConfiguration) };
        }
    }
}
