using System.Collections.Generic;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.Types.LoraSensor
{
    /// <summary>
    /// Configuration of one alarm limit on a LoraSensor channel.
    /// </summary>
    public class AlarmLoraSensor : OnConfigurationModelBase
    {
        /// <summary>
        /// Hysteresis steps in raw channel units, indexed by the byte stored in Hysteresis (the
        /// same steps as the SgxSensor alarm; the repo gives none for LoraSensor).
        /// </summary>
        private static readonly float[] hysteresisSteps = new float[]
        {
            0, 2, 3, 5, 6, 8, 10, 12, 15, 18, 20, 25, 30, 35, 40, 50,
            60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 180, 200, 220, 240, 260
        };

        private bool enabled;
        /// <summary>
        /// Alarm Enabled
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { if (enabled == value) return; enabled = value; OnPropertyChanged("Enabled"); }
        }

        private AlarmDirectionEnum direction;
        /// <summary>
        /// Alarm direction
        /// </summary>
        public AlarmDirectionEnum Direction
        {
            get { return direction; }
            set { if (direction == value) return; direction = value; OnPropertyChanged("Direction"); }
        }

        private byte delay;
        /// <summary>
        /// Delay code, a key of the ranges model's delay lists.
        /// </summary>
        public byte Delay
        {
            get { return delay; }
            set { if (delay == value) return; delay = value; OnPropertyChanged("Delay"); }
        }

        private byte hysteresis;
        /// <summary>
        /// Hysteresis value, a key of HysteresisRangesCommon.
        /// </summary>
        public byte Hysteresis
        {
            get { return hysteresis; }
            set { if (hysteresis == value) return; hysteresis = value; OnPropertyChanged("Hysteresis"); }
        }

        private Dictionary<byte, float> hysteresisRanges;
        private int dataFormat;

        /// <summary>
        /// Data format of the channel (1, 10, 100, 1000); the hysteresis steps are divided by it.
        /// </summary>
        public int DataFormat
        {
            get { return dataFormat; }
            set
            {
                if (dataFormat != value)
                {
                    dataFormat = value;
                    InitializeHysteresisRanges();
                }
            }
        }

        /// <summary>
        /// Hysteresis steps in display units.
        /// </summary>
        public Dictionary<byte, float> HysteresisRangesCommon
        {
            get { return hysteresisRanges; }
        }

        /// <summary>
        /// DataFormat must not be 0.
        /// </summary>
        private void InitializeHysteresisRanges()
        {
            hysteresisRanges = new Dictionary<byte, float>();
            for (byte i = 0; i < hysteresisSteps.Length; i++)
            {
                hysteresisRanges.Add(i, hysteresisSteps[i] / DataFormat);
            }
        }

        private void InitializeMembers()
        {
            enabled = false;
            direction = AlarmDirectionEnum.up;
            delay = 0;
            hysteresis = 0;
            DataFormat = 10;
        }

        /// <summary>
        /// New instance of the AlarmLoraSensor class.
        /// </summary>
        /// <param name="aParentConfiguration">Parent configuration object.</param>
        public AlarmLoraSensor(Configuration aParentConfiguration)
            : base(aParentConfiguration)
        {
            InitializeMembers();
        }
    }
}
