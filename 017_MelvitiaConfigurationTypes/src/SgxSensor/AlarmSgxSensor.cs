using System.Collections.Generic;
using System.ComponentModel;
using Melvitia.Types;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.Types.SgxSensor
{
    /// <summary>
    /// Configuration of one alarm limit on a channel. Validation and IDataErrorInfo always report
    /// no error.
    /// </summary>
    public class AlarmSgxSensor : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
    {
        #region Properties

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
        /// Delay - 0 - 255 s
        /// </summary>
        public byte Delay
        {
            get { return delay; }
            set { if (delay == value) return; delay = value; OnPropertyChanged("Delay"); }
        }

        private float limit;
        /// <summary>
        /// Limit value
        /// </summary>
        public float Limit
        {
            get { return limit; }
            set { if (limit == value) return; limit = value; OnPropertyChanged("Limit"); }
        }

        /// <summary>
        /// Filled on every DataFormat change; it holds the hysteresis step values in display units,
        /// indexed by the byte stored in Hysteresis.
        /// </summary>
        private Dictionary<byte, float> hysteresisRanges;
        private int dataFormat;

        /// <summary>
        /// Nastavi desatinua miesta alebo rozlisenie pre hysterezu
        /// </summary>
        public int DataFormat
        {
            get { return dataFormat; }
            // The ranges are rebuilt only when the value really changes, and no property change is
            // raised for DataFormat or for the two range properties.
            set
            {
                if (dataFormat != value)
                {
                    dataFormat = value;
                    InitializeHysteresisRanges();
                }
            }
        }

        byte hysteresis;
        /// <summary>
        /// Hysteresis value
        /// </summary>
        public byte Hysteresis
        {
            get { return hysteresis; }
            set { if (hysteresis == value) return; hysteresis = value; OnPropertyChanged("Hysteresis"); }
        }

        /// <summary>
        /// Hysteresis Ranges
        /// </summary>
        public Dictionary<byte, float> HysteresisRangesCommon
        {
            get { return hysteresisRanges; }
        }
        /// <summary>
        /// Hysteresis Ranges
        /// </summary>
        public Dictionary<byte, string> HysteresisRanges
        {
            // A new formatted dictionary is built on each read, with the decimal count taken from
            // DataFormat; 1 or any unlisted value gives no decimals.
            get
            {
                //Formátovanie pre napätie *10
                int vFormat = 0;

                switch (DataFormat)
                {
                    case 10:
                        vFormat = 1;
                        break;
                    case 100:
                        vFormat = 2;
                        break;
                    case 1000:
                        vFormat = 3;
                        break;

                    default:
                        vFormat = 0;
                        break;
                }

                var vTmpHysteresisRangesFormated = new Dictionary<byte, string>();

                // The same keys as HysteresisRangesCommon are kept, so the byte in Hysteresis
                // selects the same step in both lists.
                foreach (var page in HysteresisRangesCommon)
                {
                    float vData = page.Value;

                    //Rozsah od 1...10
                    if (ChanellType == SgxSensorChannelTypeEnum.voltage)
                        vData *= 10;

                    // Example: key 3 with DataFormat 10 is 5/10 = 0.5 and shows as "0.5"; on a
                    // voltage channel with DataFormat 1000 it is 0.005 × 10, shown as "0.050".
                    vTmpHysteresisRangesFormated.Add(page.Key, vData.ToString($"f{vFormat}"));
                }

                return vTmpHysteresisRangesFormated;
            }
        }

        /// <summary>
        /// DataFormat must not be 0; float division by zero would give infinity for every step
        /// except step 0.
        /// </summary>
        private void InitializeHysteresisRanges()
        {
            //sucinitel 10 slúžiti pre naformátavenie desatinných miest. Ak je nastavený sucinitel na 1, tak nemá desatinné miesto
            //3-reálne cislo, 2 - pocet desatinných miest
            hysteresisRanges = new Dictionary<byte, float>()
            {
                {0, 0},
                {1, 2f / DataFormat},
                {2, 3f / DataFormat},
                {3, 5f / DataFormat},
                {4, 6f / DataFormat},
                {5, 8f / DataFormat},
                {6, 10f / DataFormat},
                {7, 12f / DataFormat},
                {8, 15f / DataFormat},
                {9, 18f / DataFormat},
                {10, 20f/ DataFormat},
                {11, 25f/ DataFormat},
                {12, 30f/ DataFormat},
                {13, 35f/ DataFormat},
                {14, 40f/ DataFormat},
                {15, 50f/ DataFormat},
                {16, 60f/ DataFormat},
                {17, 70f/ DataFormat},
                {18, 80f/ DataFormat},
                {19, 90f/ DataFormat},
                {20, 100f/ DataFormat },
                {21, 110f/DataFormat },
                {22, 120f/DataFormat },
                {23, 130f/DataFormat },
                {24, 140f/DataFormat },
                {25, 150f/DataFormat },
                {26, 160f/DataFormat },
                {27, 180f/DataFormat },
                {28, 200f/DataFormat },
                {29, 220f/DataFormat},
                {30, 240f/DataFormat},
                {31, 260f/DataFormat}
            };
        }
        #endregion

        private void InitializeMembers()
        {
            enabled = false;
            direction = AlarmDirectionEnum.up;
            delay = 0;
            limit = 0;
            hysteresis = 0;
            // Set through the property rather than the field so that the hysteresis ranges are
            // built; the field starts at 0, so 10 always counts as a change.
            DataFormat = 10;  //Defaultne presnost
        }

        /// <summary>
        /// Typ kanála
        /// </summary>
        public SgxSensorChannelTypeEnum ChanellType { get; set; }

        /// <summary>
        /// New instance of the AlarmSgxSensor class.
        /// </summary>
        /// <param name="aParentConfiguration">Parent configuration object.</param>
        /// <param name="aChanellType">Typ kanála</param>
        public AlarmSgxSensor(Configuration aParentConfiguration, SgxSensorChannelTypeEnum aChanellType)
            : base(aParentConfiguration)
        {
            // Set before InitializeMembers so that the type is already known when the ranges are
            // formatted.
            this.ChanellType = aChanellType;

            //Inicializacia default hodnot
            InitializeMembers();
        }

        #region IDataErrorInfo Members

        public string this[string columnName]
        {
            get
            {
                return null;
            }
        }

        public string Error
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region IConfigurationValidation Members

        ValidationError validationError;
        /// <summary>
        /// Validation error object.
        /// </summary>
        public ValidationError ValidationError
        {
            get
            {
                return validationError;
            }
            set
            {
                validationError = value;
            }
        }

        public string GetValidationError(string aProperty, ValidationType aType)
        {
            return null;
        }

        public bool Validate()
        {
            return true;
        }

        #endregion
    }
}
