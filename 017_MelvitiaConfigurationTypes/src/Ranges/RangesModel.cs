using Melvitia.Configuration.Types.Multilogger;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System;
using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Configuration.Types.Ranges
{
    /// <summary>
    /// Model of config task.
    /// </summary>
    public class RangesModel : ModelBase
    {
        #region fields
        private Dictionary<CableCorrectionProbeEnum, CableCorrectionProbeData> cableCorrectionProbesList;
        private Dictionary<CableCorrectionModeEnum, string> cableCorrectionModesList;
        #endregion

        #region properties
        public Dictionary<CableCorrectionProbeEnum, CableCorrectionProbeData> CableCorrectionProbesList
        {
            get { return cableCorrectionProbesList; }
        }

        public Dictionary<CableCorrectionModeEnum, string> CableCorrectionModesList
        {
            get { return cableCorrectionModesList; }
        }     
        #endregion properties


        public Configuration Data { get; protected set; }

        #region methods

        /// <summary>
        /// A fixed table of Pt1000 probes used by the "probes" cable-correction mode. Each entry's
        /// ID matches its key. Resistance and CrossSection are given for a CableLength of 1.
        /// MeasRangeMin and MeasRangeMax give the probe's measuring range, e.g. -30 to 150 for the
        /// first entry.
        /// </summary>
        private void InitializeCableCorrectionProbesList()
        {
            // A dictionary initializer throws on a duplicate key, so each probe enum value may
            // appear only once here.
            cableCorrectionProbesList = new Dictionary<CableCorrectionProbeEnum, CableCorrectionProbeData>() {
            {
            CableCorrectionProbeEnum.probe2021,
            new CableCorrectionProbeData()
            {
             Description = "Pt1000 2021-150",
             ID = CableCorrectionProbeEnum.probe2021,
             Resistance = 0.28f,
             CrossSection = 0.14f,
             CableLength = 1,
             MeasRangeMin = -30,
             MeasRangeMax = 150}
            },
            {
            CableCorrectionProbeEnum.probe2031,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 2031-150",
                ID = CableCorrectionProbeEnum.probe2031,
                Resistance = 0.57f,
                CrossSection = 0.07f,
                CableLength = 1,
                MeasRangeMin = -30,
                MeasRangeMax = 150
            }
            },
            {
            CableCorrectionProbeEnum.probe2061,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 2061-200",
                ID = CableCorrectionProbeEnum.probe2061,
                Resistance = 0.28f,
                CrossSection = 0.14f,
                CableLength = 1,
                MeasRangeMin = -30,
                MeasRangeMax = 200
            }
            },
            {
            CableCorrectionProbeEnum.probe2091,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 2091-200",
                ID = CableCorrectionProbeEnum.probe2091,
                Resistance = 0.28f,
                CrossSection = 0.14f,
                CableLength = 1,
                MeasRangeMin = -30,
                MeasRangeMax = 200
            }
            },
            {
            CableCorrectionProbeEnum.probe2301,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 2301-220",
                ID = CableCorrectionProbeEnum.probe2301,
                Resistance = 0.19f,
                CrossSection = 0.22f,
                CableLength = 1,
                MeasRangeMin = -30,
                MeasRangeMax = 220
            }
            },
            {
            CableCorrectionProbeEnum.probeTG7,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 TG7",
                ID = CableCorrectionProbeEnum.probeTG7,
                Resistance = 0.19f,
                CrossSection = 0.22f,
                CableLength = 1,
                MeasRangeMin = -30,
                MeasRangeMax = 200
            }
            },
            {
            CableCorrectionProbeEnum.probeTG8,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 TG8",
                ID = CableCorrectionProbeEnum.probeTG8,
                Resistance = 0.105f,
                CrossSection = 0.34f,
                CableLength = 1,
                MeasRangeMin = -80,
                MeasRangeMax = 200
            }
            },
            {
            CableCorrectionProbeEnum.probeTGL40,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 TGL40",
                ID = CableCorrectionProbeEnum.probeTGL40,
                Resistance = 0.105f,
                CrossSection = 0.34f,
                CableLength = 1,
                MeasRangeMin = -30,
                MeasRangeMax = 80
            }
            },
            {
            CableCorrectionProbeEnum.probeTR050,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 TR050S",
                ID = CableCorrectionProbeEnum.probeTR050,
                Resistance = 0.25f,
                CrossSection = 0.14f,
                CableLength = 1,
                MeasRangeMin = 0,
                MeasRangeMax = 350
            }
            },
            {
            CableCorrectionProbeEnum.probeTR050M,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 TR050M",
                ID = CableCorrectionProbeEnum.probeTR050M,
                Resistance = 0.161f,
                CrossSection = 0.22f,
                CableLength = 1,
                MeasRangeMin = 0,
                MeasRangeMax = 350
            }
            },
            {
            CableCorrectionProbeEnum.probeTR160A,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 TR160A",
                ID = CableCorrectionProbeEnum.probeTR160A,
                Resistance = 0.28f,
                CrossSection = 0.14f,
                CableLength = 1,
                MeasRangeMin = -30,
                MeasRangeMax = 80
            }
            },
            {
            CableCorrectionProbeEnum.probePTS350A,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 PTS350A",
                ID = CableCorrectionProbeEnum.probePTS350A,
                Resistance = 0.19f,
                CrossSection = 0.22f,
                CableLength = 1,
                MeasRangeMin = -30,
                MeasRangeMax = 130
            }
            },
            {
            CableCorrectionProbeEnum.probeTR125B,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 TR125B",
                ID = CableCorrectionProbeEnum.probeTR125B,
                Resistance = 0.16f,
                CrossSection = 0.22f,
                CableLength = 1,
                MeasRangeMin = -190,
                MeasRangeMax = 150
            }
            },
            {
            CableCorrectionProbeEnum.probeS2034_220,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 S2034/220",
                ID = CableCorrectionProbeEnum.probeS2034_220,
                Resistance = 0.19f,
                CrossSection = 0.22f,
                CableLength = 1,
                MeasRangeMin = -50,
                MeasRangeMax = 220
            }
            },
            {
            CableCorrectionProbeEnum.probeTG68,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 TG68",
                ID = CableCorrectionProbeEnum.probeTG68,
                Resistance = 0.105f,
                CrossSection = 0.34f,
                CableLength = 1,
                MeasRangeMin = -30,
                MeasRangeMax = 80
            }
            },
            {
            CableCorrectionProbeEnum.probeTG3,
            new CableCorrectionProbeData()
            {
                Description = "Pt1000 TG3",
                ID = CableCorrectionProbeEnum.probeTG3,
                Resistance = 0.254f,
                CrossSection = 0.14f,
                CableLength = 1,
                MeasRangeMin = -50,
                MeasRangeMax = 200
            }
            }
            };
        }

        /// <summary>
        /// Maps each cable-correction mode to its localized label. The "probes" mode uses the probe
        /// table built below.
        /// </summary>
        private void InitializeCableCorrectionModesList()
        {
            cableCorrectionModesList = new Dictionary<CableCorrectionModeEnum, string>() {
            {
            CableCorrectionModeEnum.resistance,
            Resources.StrLocal.CableCorrectionModeResistance
            },
            {
            CableCorrectionModeEnum.lengthWithCrossSection,
            Resources.StrLocal.CableCorrectionModeLen
            },
            {
            CableCorrectionModeEnum.probes,
            Resources.StrLocal.CableCorrectionModeProbes
            },
            };
        }
        #endregion

        #region constructor
        /// <summary>
        /// Both lookup lists are built once here and exposed through read-only properties. Later
        /// changes to localized resources do not refresh their labels.
        /// </summary>
        public RangesModel(Configuration data)
        {
            Data = data;            
            InitializeCableCorrectionModesList();
            InitializeCableCorrectionProbesList();
        }
        #endregion

        #region public properties

        /// <summary>
        /// The keys are minutes, e.g. 90 = 1 h 30 min and 240 = 4 h. Unlike the record-interval
        /// lists, the key is the value itself and not an index.
        /// </summary>
        public Dictionary<byte, string> ByteMinutesSource
        {
            get
            {
                // Every property getter here builds a new dictionary on each read. Labels
                // therefore come from the current localized resources, and callers never share one
                // instance.
                return new Dictionary<byte, string>() {
                { 1, Resources.StrLocal.Minute1Str },
                { 2, Resources.StrLocal.Minutes2Str },
                { 5, Resources.StrLocal.Minutes5Str },
                { 10, Resources.StrLocal.Minutes10Str },
                { 15, Resources.StrLocal.Minutes15Str },
                { 30, Resources.StrLocal.Minutes30Str },
                { 60, Resources.StrLocal.Hour1Str },
                { 90, Resources.StrLocal.Hour1Minutes30Str },
                { 120, Resources.StrLocal.Hours2Str },
                { 180, Resources.StrLocal.Hours3Str },
                { 240, Resources.StrLocal.Hours4Str }
            };
            }
        }

        /// <summary>
        /// true selects plain-text (reduced) e-mails and false selects HTML.
        /// </summary>
        public Dictionary<bool, string> ReducedEmailsSource
        {
            get
            {
                return new Dictionary<bool, string>() {
                { true, Resources.StrLocal.TextStr },
                { false, Resources.StrLocal.HtmlStr }
            };
            }
        }

        /// <summary>
        /// The keys are in seconds, e.g. 600 = 10 min and 43200 = 12 h. Key 0 selects "off".
        /// </summary>
        public Dictionary<int, string> EmailRepeatInterval
        {
            get
            {
                return new Dictionary<int, string>() {
                { 0, Resources.StrLocal.OffStr },
                { 600, Resources.StrLocal.Min10Str },
                { 900, Resources.StrLocal.Min15Str },
                { 1800, Resources.StrLocal.Min30Str },
                { 3600, Resources.StrLocal.Hour1Str },
                { 7200, Resources.StrLocal.Hours2Str },
                { 43200, Resources.StrLocal.Hours12Str }
            };
            }
        }

        /// <summary>
        /// These are the same seconds-based entries as EmailRepeatInterval without the 0 "off"
        /// entry, for use where repetition cannot be switched off.
        /// </summary>
        public Dictionary<int, string> EmailRepeatInterval2
        {
            get
            {
                return new Dictionary<int, string>() {
                { 600, Resources.StrLocal.Min10Str },
                { 900, Resources.StrLocal.Min15Str },
                { 1800, Resources.StrLocal.Min30Str },
                { 3600, Resources.StrLocal.Hour1Str },
                { 7200, Resources.StrLocal.Hours2Str },
                { 43200, Resources.StrLocal.Hours12Str }
            };
            }
        }

        /// <summary>
        /// The keys are in seconds, e.g. 18000 = 5 h. Key 0 turns keep-alive sending off.
        /// </summary>
        public Dictionary<int, string> EmailKeepAliveSending
        {
            get
            {
                return new Dictionary<int, string>() {
                { 0, Resources.StrLocal.OffStr },
                { 3600, Resources.StrLocal.Hour1Str },
                { 7200, Resources.StrLocal.Hours2Str },
                { 18000, Resources.StrLocal.Hours5Str },
                { 43200, Resources.StrLocal.Hours12Str }
            };
            }
        }

        /// <summary>
        /// These are the same seconds-based entries as EmailKeepAliveSending without the 0 "off"
        /// entry.
        /// </summary>
        public Dictionary<int, string> EmailKeepAliveInterval
        {
            get
            {
                return new Dictionary<int, string>() {
                { 3600, Resources.StrLocal.Hour1Str },
                { 7200, Resources.StrLocal.Hours2Str },
                { 18000, Resources.StrLocal.Hours5Str },
                { 43200, Resources.StrLocal.Hours12Str }
            };
            }
        }

        /// <summary>
        /// The keys are interval indices, not seconds. Index 0 is 1 s and index 19 is 24 h. The
        /// result is the three short intervals followed by the whole energy-save list.
        /// </summary>
        public Dictionary<byte, string> RecordIntervalNotEnergySave
        {
            get
            {
                // Indices 0-2 (1 s, 2 s, 5 s) are offered only when energy saving is off. They sit
                // ahead of the energy-save entries, so the combined list keeps its ascending index
                // order.
                Dictionary<byte, string> ret = new Dictionary<byte, string>() {
                { 0, Resources.StrLocal.Second1Str },
                { 1, Resources.StrLocal.Seconds2Str },
                { 2, Resources.StrLocal.Seconds5Str } 
                };
                // Every key here is 3 or higher, so it cannot collide with 0-2 and Add will not
                // throw. If an energy-save key below 3 were ever added, this getter would throw
                // ArgumentException.
                foreach (var item in RecordIntervalEnergySave)
                {
                    ret.Add(item.Key, item.Value);
                }
                return ret;                
            }
        }

        /// <summary>
        /// These are the interval indices 3-19 (10 s to 24 h) that can be chosen in energy-save
        /// mode. RecordIntervalNotEnergySave adds these same entries, so a change here shows up in
        /// both lists.
        /// </summary>
        public Dictionary<byte, string> RecordIntervalEnergySave
        {
            get
            {
                return new Dictionary<byte, string>() {
                { 3, Resources.StrLocal.Seconds10Str },
                { 4, Resources.StrLocal.Seconds15Str },
                { 5, Resources.StrLocal.Seconds30Str },
                { 6, Resources.StrLocal.Minute1Str },
                { 7, Resources.StrLocal.Minutes2Str },
                { 8, Resources.StrLocal.Minutes5Str },
                { 9, Resources.StrLocal.Minutes10Str },
                { 10, Resources.StrLocal.Minutes15Str },
                { 11, Resources.StrLocal.Minutes30Str },
                { 12, Resources.StrLocal.Hour1Str },
                { 13, Resources.StrLocal.Hours2Str },
                { 14, Resources.StrLocal.Hours3Str },
                { 15, Resources.StrLocal.Hours4Str },
                { 16, Resources.StrLocal.Hours6Str },
                { 17, Resources.StrLocal.Hours8Str },
                { 18, Resources.StrLocal.Hours12Str },
                { 19, Resources.StrLocal.Hours24Str }
            };
            }
        }

        public Dictionary<SignalOUTActivityTypeEnum, string> AlarmOutInversionList
        {
            get
            {
                return new Dictionary<SignalOUTActivityTypeEnum, string>() {
                { SignalOUTActivityTypeEnum.positive_ON, Resources.StrLocal.AlarmOutInversion1 },
                { SignalOUTActivityTypeEnum.negative_OFF, Resources.StrLocal.AlarmOutInversion2 } };
            }
        }

        /// <summary>
        /// The keys are multiples of 10 seconds, not seconds. For example, 6 is 1 minute (6 × 10 s)
        /// and 240 is 40 minutes. Overrides have to keep that scale so the stored value still means
        /// the same delay.
        /// </summary>
        public virtual Dictionary<int, string> AlarmDelayValues
        {
            get
            {
                // Key 0 means no delay. The labels are the key times ten seconds: 1 → 10 s, 18 → 3
                // min, 180 → 30 min.
                return new Dictionary<int, string>() {
                { 0, Resources.StrLocal.Second0Str },
                { 1, Resources.StrLocal.Seconds10Str },
                { 3, Resources.StrLocal.Seconds30Str },
                { 6, Resources.StrLocal.Minute1Str },
                { 18, Resources.StrLocal.Minutes3Str },
                { 30, Resources.StrLocal.Minutes5Str },
                { 60, Resources.StrLocal.Minutes10Str },
                { 120, Resources.StrLocal.Minutes20Str },
                { 180, Resources.StrLocal.Minutes30Str },
                { 240, Resources.StrLocal.Minutes40Str }
                };
                
            }
        }

        public Dictionary<TerminalLanguageEnum, string> TerminalLanguageValues
        {
            get
            {
                return new Dictionary<TerminalLanguageEnum, string>() {
                { TerminalLanguageEnum.czech, Resources.StrLocal.CzechStr },
                { TerminalLanguageEnum.english, Resources.StrLocal.EnglishStr }
                };
            }
        }

        public Dictionary<TemperatureUnitEnum, string> TemperatureUnitValues
        {
            get
            {
                // The label joins the unit name and its symbol, e.g. "name (symbol)".
                return new Dictionary<TemperatureUnitEnum, string>() {
                { TemperatureUnitEnum.celsius, Resources.StrLocal.CelsiusStr+" ("+Resources.StrLocal.CelsiusUnit+")" },
                { TemperatureUnitEnum.fahrenheit, Resources.StrLocal.FahrenheitStr+" ("+Resources.StrLocal.FahrenheitUnit+")" }
                };
            }
        }

        /// <summary>
        /// The key and the label are the same number, 0-3, for the count of decimal places shown.
        /// </summary>
        public Dictionary<byte, string> DecimalPlaceValues
        {
            get
            {
                return new Dictionary<byte, string>() {
                    { 0, (0).ToString() },
                    { 1, (1).ToString() },
                    { 2, (2).ToString() },
                    { 3, (3).ToString() }
                };

            }
        }

        /// <summary>
        /// The key and the label are the same MTU size in bytes.
        /// </summary>
        public Dictionary<int, string> MTUSizeValues
        {
            get
            {
                return new Dictionary<int, string>() {
                    { 512, "512" },
                    { 1024, "1024" },
                    { 1400, "1400" }
                };

            }
        }

        public Dictionary<LCDActivityEnum, string> LCDActivityValues
        {
            get
            {
                return new Dictionary<LCDActivityEnum, string>() {
                { LCDActivityEnum.off, Resources.StrLocal.LCDActivity1 },
                { LCDActivityEnum.keyboard, Resources.StrLocal.LCDActivity2 },
                { LCDActivityEnum.externalPower, Resources.StrLocal.LCDActivity3},
                { LCDActivityEnum.on, Resources.StrLocal.LCDActivity4 }
                };
            }
        }

        public Dictionary<LCDIntensityEnum, string> LCDIntensityValues
        {
            get
            {
                return new Dictionary<LCDIntensityEnum, string>() {
                { LCDIntensityEnum.minimum, Resources.StrLocal.MinimumStr },
                { LCDIntensityEnum.low, Resources.StrLocal.LowStr },
                { LCDIntensityEnum.high, Resources.StrLocal.HighStr },
                { LCDIntensityEnum.maximum, Resources.StrLocal.MaximumStr }
                };
            }
        }
        
        public Dictionary<RecordModeEnum, string> RecordModeList
        {
            get
            {
                return new Dictionary<RecordModeEnum, string>()
                {
                    {RecordModeEnum.sample,Resources.StrLocal.RecordMode1 },
                    {RecordModeEnum.avgMinMax, Resources.StrLocal.RecordMode2 }
                };
            }
        }

        public Dictionary<AlarmDirectionEnum, string> AlarmDirectionValues
        {
            get
            {
                return new Dictionary<AlarmDirectionEnum, string>() {
                { AlarmDirectionEnum.down, Resources.StrLocal.AlarmDirection1 },
                { AlarmDirectionEnum.up, Resources.StrLocal.AlarmDirection2 }
            };
            }
        }

        public Dictionary<BinaryInputTypeEnum, string> BinarInputTypeValues
        {
            get
            {
                return new Dictionary<BinaryInputTypeEnum, string>() {
                { BinaryInputTypeEnum.contact, Resources.StrLocal.ContactLowerCaseStr},
                { BinaryInputTypeEnum.voltage, Resources.StrLocal.VoltageLowerCaseStr }
                
            };
            }
        }
        #endregion
        #region static methods
        /// <summary>
        /// Returns the measured quantities bound to the given probe type, one per matching binding,
        /// in table order. A sondType of 0 gives an empty collection, and so does a type with no
        /// bindings. The result is never null.
        /// </summary>
        public static ObservableCollection<QuantityModel> GetQuantities(byte sondType)
        {
            ObservableCollection<QuantityModel> ret = new ObservableCollection<QuantityModel>();
            // Probe type 0 skips the lookup, so its result is always empty.
            if (sondType!=0)
            {
                List<BindProbeTypeWithChannelType> inputs = MultiloggerDataTables.GetBindingInputsWithChannesl().Where(w => w.ProbeType == sondType).ToList();
                if (inputs.Count>0)
                {
                    foreach (var item in inputs)
                    {
                        ret.Add(new QuantityModel(item.Description,item.ChannelType));
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Lists every ComputedQuantitiesEnum member in declaration order. Each value is cast to
        /// byte for QuantityModel.ValueType, so enum values have to stay within 0-255.
        /// </summary>
        public static ObservableCollection<QuantityModel> GetComputedQuantities()
        {
            ObservableCollection<QuantityModel> ret = new ObservableCollection<QuantityModel>();
            foreach (ComputedQuantitiesEnum item in Enum.GetValues(typeof(ComputedQuantitiesEnum)))
            {
                ret.Add(new QuantityModel(Helper.GetComputedQuantityName(item), (byte)item));
            }
            return ret;
        }
        #endregion
    }

    /// <summary>
    /// One selectable quantity in a list. ValueType holds the channel type for measured quantities
    /// or the enum value for computed ones.
    /// </summary>
    public class QuantityModel : ModelBase 
    {
        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same value twice
                // does not cause a redundant UI update.
                if (isSelected!=value)
                {
                    isSelected=value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public byte ValueType { get; private set; }
        public string Name { get; private set; }

        public QuantityModel(string name,byte valueType)
        {
            // Every quantity starts unselected. The caller marks the selections after building the
            // list.
            isSelected = false;
            Name=name;
            ValueType=valueType;
        }


    }
}
