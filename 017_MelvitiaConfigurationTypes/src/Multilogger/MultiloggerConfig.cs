using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Melvitia.Configuration.Attributes;
using Melvitia.Configuration.Types.Resources;
using Melvitia.MVVM;
using COMMON;
using Melvitia.Types;
using CommunicationLibraryCommon;

namespace Melvitia.Configuration.Types.Multilogger
{
  /// <summary>
  /// Interval between CO2 measurements, stored as a one-byte code whose meaning comes from the
  /// table built in Initialize.
  /// </summary>
  [System.Serializable]
  public class CO2MeasureInterval : ConfigEnumerator
  {
    #region Constructors          
    public CO2MeasureInterval(Configuration parentConfiguration)
      : base(parentConfiguration)
    {
    }

    /// <summary>
    /// Writes the field directly, so this bypasses the range check in the DataValue setter and
    /// keeps any byte unchanged.
    /// </summary>
    public CO2MeasureInterval(byte aValue, Configuration parentConfiguration)
      : base(parentConfiguration)
    {
      dataValue = aValue;
    }
    #endregion

    #region Properties
    /// <summary>
    /// This hides the base DataValue. Reads come from the field, and writes go through the base
    /// setter, which receives the clamped value.
    /// </summary>
    public byte DataValue
    {
      get
      {
        return dataValue;
      }

      set
      {
        // Only codes 0 to 2 exist in the table. Any larger code falls back to 0, the 2 minute
        // interval, rather than being rejected.
        if (value > 2)
          base.DataValue = 0;
        else
          base.DataValue = value;
      }
    }

    #endregion

    #region Public methods
    /// <summary>
    /// The codes are not ordered by duration: 1 is 15 s, 0 is 2 min and 2 is 10 min. Code 0 is also
    /// the fallback used by the setter.
    /// </summary>
    protected override void Initialize()
    {
      internalTable.Add(1, String.Format("15 {0}", StrLocal.SecondsStr));
      internalTable.Add(0, String.Format("2 {0}", StrLocal.MinutesStr));
      internalTable.Add(2, String.Format("10 {0}", StrLocal.MinutesStr));
    }
    #endregion
  }

  /// <summary>
  /// Modem wake-up period as a code from 0 to 7, covering 1 to 24 hours. Unlike CO2MeasureInterval,
  /// the value is not range-checked here.
  /// </summary>
  [System.Serializable]
  public class ModemWakeUpInterval : ConfigEnumerator
  {
    #region Constructors          
    public ModemWakeUpInterval(Configuration parentConfiguration)
      : base(parentConfiguration)
    {
    }

    /// <summary>
    /// Stores the code as given. No range check is applied.
    /// </summary>
    public ModemWakeUpInterval(byte aValue, Configuration parentConfiguration)
      : base(parentConfiguration)
    {
      dataValue = aValue;
    }
    #endregion

    #region Public methods
    protected override void Initialize()
    {
      internalTable.Add(0, String.Format("1 {0}", StrLocal.HourStr));
      internalTable.Add(1, String.Format("2 {0}", StrLocal.HoursStr));
      internalTable.Add(2, String.Format("3 {0}", StrLocal.HoursStr));
      internalTable.Add(3, String.Format("4 {0}", StrLocal.HoursStr));
      internalTable.Add(4, String.Format("6 {0}", StrLocal.HoursStr));
      internalTable.Add(5, String.Format("8 {0}", StrLocal.HoursStr));
      internalTable.Add(6, String.Format("12 {0}", StrLocal.HoursStr));
      internalTable.Add(7, String.Format("24 {0}", StrLocal.HoursStr));
    }
    #endregion
  }

  /// <summary>
  /// The physical kind of connector on an input. Codes are multiples of 16, and 0 means no input.
  /// </summary>
  [System.Serializable]
  public class InputType : ConfigEnumerator
  {
    #region Constructors          
    public InputType(Configuration parentConfiguration)
      : base(parentConfiguration)
    {
    }

    #endregion
    
    #region Public methods
    /// <summary>
    /// The upper nibble of each code here matches the upper nibble of the ProbeType codes that
    /// belong to that input kind. For example, thermocouple input 32 pairs with probes 32 to 39.
    /// </summary>
    protected override void Initialize()
    {
      internalTable.Add(0, StrLocal.InputTypeNA);
      internalTable.Add(16, StrLocal.InputTypeMiniDin);
      internalTable.Add(32, StrLocal.ThermocoupleStr);
      internalTable.Add(48, StrLocal.ClampStr);
      internalTable.Add(64, StrLocal.PressureStr);
      internalTable.Add(80, StrLocal.CO2Str);
    }
    #endregion
  }

  /// <summary>
  /// The sensor attached to an input. Its high nibble groups it under an InputType code, and its
  /// low nibble selects the variant.
  /// </summary>
  [System.Serializable]
  public class ProbeType : ConfigEnumerator
  {
    #region Constructors          
    public ProbeType(Configuration parentConfiguration)
      : base(parentConfiguration)
    {
    }

    #endregion

    #region Public methods
    protected override void Initialize()
    {
      // Code 0 disables the probe. It shares its value with the "not available" input type.
      internalTable.Add(0, StrLocal.DisabledStr);

      // Probes on the MiniDin input, 16 to 18. DeviceInput.IsProbeWithTemperature counts these as
      // temperature probes.
      internalTable.Add(16, StrLocal.ProbeType1);
      internalTable.Add(17, StrLocal.ProbeType2);
      internalTable.Add(18, StrLocal.ProbeType3);

      internalTable.Add(32, StrLocal.ThermocoupleStr + " K");
      internalTable.Add(33, StrLocal.ThermocoupleStr + " J");
      internalTable.Add(34, StrLocal.ThermocoupleStr + " S");
      internalTable.Add(35, StrLocal.ThermocoupleStr + " B");
      internalTable.Add(36, StrLocal.ThermocoupleStr + " T");
      internalTable.Add(37, StrLocal.ThermocoupleStr + " N");
      // Codes 38 and 39 sit in the thermocouple group but are voltage ranges, so
      // IsProbeWithTemperature leaves them out.
      internalTable.Add(38, StrLocal.VoltageStr + " (-60..+140)mV");
      internalTable.Add(39, StrLocal.VoltageStr + " +/-18mV");

      // Probes for the clamp input group (48). Code 50 is the only probe that makes a channel
      // binary in GetDataType.
      internalTable.Add(48, StrLocal.VoltageStr + " (0..10)V");
      internalTable.Add(49, StrLocal.CurrentStr + " (4..20)mA");
      internalTable.Add(50, StrLocal.BinaryInputStr);
      internalTable.Add(51, StrLocal.CounterStr);

      internalTable.Add(64, StrLocal.AtmosphericPressureStr);
      internalTable.Add(80, StrLocal.CO2ConcentrationStr);
    }
    #endregion
  }

  [System.Serializable]
  public class ChannelType : ConfigEnumerator
  {
    #region Constructors          
    public ChannelType(Configuration parentConfiguration)
      : base(parentConfiguration)
    {
    }
    #endregion
    #region Public methods
    /// <summary>
    /// Takes its code table from MultiloggerDataTables instead of building a local one.
    /// </summary>
    protected override void Initialize()
    {
      internalTable = MultiloggerDataTables.ChannelType;
    }

    /// <summary>
    /// Renames an existing code only. Returns false and adds nothing when the key is absent.
    /// </summary>
    public bool ChangeValue(byte aKey, string aValue)
    {
      if (internalTable.ContainsKey(aKey))
      {
        internalTable[aKey] = aValue;
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Resolves the display text for the current channel type code. The calculated channel types
    /// are checked first, and the probe-specific bindings are used only if that lookup finds
    /// nothing.
    /// </summary>
    public string GetDescription(byte probeType)
    {
      KeyValuePair<byte, string> i = MultiloggerDataTables.GetCalculatedChannelType().
              FirstOrDefault(w => w.Key == dataValue);

      // FirstOrDefault on a KeyValuePair yields a default pair with a null Value when nothing
      // matches, so a null Value here means "not a calculated type".
      if (i.Value != null)
      {
        return i.Value;
      }

      List<BindProbeTypeWithChannelType> bindings =
        MultiloggerDataTables.GetBindingInputsWithChannesl().
            Where(w => w.ProbeType == probeType).ToList();

      // If no binding exists for the probe type, this throws instead of returning Unknown. Callers
      // must pass a probe code that appears in the binding table.
      if (bindings.Count < 1)
      {
        throw new System.Exception(StrLocal.ExcMessage13);
      }

      BindProbeTypeWithChannelType minDataType = bindings.
        FirstOrDefault(w => w.ChannelType == dataValue);

      // The probe is known, but this channel type is not bound to it.
      if (minDataType == null)
      {
        return StrLocal.Unknown;
      }
      return minDataType.Description;
    }
    #endregion
  }

  /// <summary>
  /// One physical input of the logger, numbered 0 to 5, with its connector kind and attached probe.
  /// </summary>
  [System.Serializable]
  [XmlRoot("DeviceInput")]
  public class DeviceInput : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
  {
    #region Constants
    const string DESCRIPTION = "Description";
    const string NUMBER = "Number";
    #endregion
    #region Constructor
    public DeviceInput(Configuration parentConfiguration)
        : base(parentConfiguration)
    {
      stringMembers.Add(DESCRIPTION, "");
      // The default 255 fails ValidateNumber, so a freshly created input is invalid until Number
      // is assigned.
      byteMembers.Add(NUMBER, 255);

      Input = new InputType(parentConfiguration);
      Probe = new ProbeType(parentConfiguration);

      ValidationError = new ValidationError();
    }

    #endregion

    #region Properties

    public byte Number
    {
      get { return byteMembers[NUMBER]; }
      set { Setter(NUMBER, value); }
    }

    public string Description
    {
      get { return stringMembers[DESCRIPTION]; }
      set { Setter(DESCRIPTION, value); }
    }

    [XmlElement("InputType")]
    public InputType Input { get; set; }

    [XmlElement("ProbeType")]
    public ProbeType Probe { get; set; }

    #endregion

    #region IDataErrorInfo

    /// <summary>
    /// Always null. Errors are reported per property through the indexer.
    /// </summary>
    public string Error
    {
      get { return null; }
    }

    public string this[string propertyName]
    {
      get
      {
        return GetValidationError(propertyName, ValidationType.userInterfaceValidation);
      }
    }

    #endregion

    #region IConfigurationValidation

    [XmlIgnore]
    public ValidationError ValidationError { get; set; }

    private readonly string[] validatedProperties = new string[]
    {
      NUMBER,
      DESCRIPTION
    };

    /// <summary>
    /// The error list is cleared first, so it holds only the results of this run.
    /// </summary>
    public virtual bool Validate()
    {
      ValidationError.ErrorList.Clear();
      return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
    }

    public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
    {
      string error = null;
      switch (aPropertyName)
      {
        case NUMBER:
          {
            error = ValidateNumber();
            break;
          }
        case DESCRIPTION:
          {
            // Input descriptions are limited to 16 characters under the device's string rules.
            error = ConfigurationValidation.ValidateString(Description, 16, DevType.Multilogger);
            break;
          }
      }
      return error;
    }
    #endregion

    private String ValidateNumber()
    {
      // Valid input numbers are 0 to 5. The constructor default of 255 is rejected here.
      if (Number > 5)
      {
        return StrLocal.ExcMessage15;
      }
      return null;
    }

    /// <summary>
    /// These flags compare against the InputType codes, so they must stay in step with
    /// InputType.Initialize.
    /// </summary>
    public bool IsInputTypeMiniDin
    {
      get { return Input.DataValue == 16; }
    }
    public bool IsInputTypeThermocouple
    {
      get { return Input.DataValue == 32; }
    }
    public bool IsInputTypeClip
    {
      get { return Input.DataValue == 48; }
    }
    public bool IsInputTypePressure
    {
      get { return Input.DataValue == 64; }
    }
    public bool IsInputTypeCO2
    {
      get { return Input.DataValue == 80; }
    }

    public bool IsProbeNotMeasured
    {
      get
      { return Input.DataValue == 0; }
    }

    /// <summary>
    /// True for MiniDin probes 16 to 18 and thermocouple types 32 to 37. Voltage ranges 38 and 39
    /// are excluded even though they share the thermocouple group.
    /// </summary>
    public bool IsProbeWithTemperature
    {
      get
      {
        return
         Probe.DataValue == 16 ||
         Probe.DataValue == 17 ||
         Probe.DataValue == 18 ||
         Probe.DataValue == 32 ||
         Probe.DataValue == 33 ||
         Probe.DataValue == 34 ||
         Probe.DataValue == 35 ||
         Probe.DataValue == 36 ||
         Probe.DataValue == 37;
      }
    }

    public bool IsProbeBinary
    {
      get
      {
        return Probe.DataValue == 50;
      }
    }

    public bool IsProbeCounter
    {
      get
      {
        return Probe.DataValue == 51;
      }
    }
  }

  /// <summary>
  /// One alarm threshold on a channel. Every ChannelMultilogger holds two of these.
  /// </summary>
  [System.Serializable]
  [XmlRoot("Alarm")]
  public class AlarmMultilogger : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
  {
    #region Constants
    public const string PROP_NAME_ENABLED = "Enabled";
    const string DIRECTION = "Direction";
    const string ACTIVE_ACTOUSTIC = "ActivateAcoustic";
    const string ACTIVE_ALARM_OUT = "ActivateAlarmOut";
    const string ACTIVE_ON_ERROR = "ActivateOnError";
    const string LED_SIGNAL = "LEDSignal";

    const string LIMIT = "Limit";
    const string HYSTERESIS = "Hysteresis";
    const string DELAY = "Delay";
    #endregion
    #region Constructors
    /// <summary>
    /// Each member is registered under its key before first use, because the property getters index
    /// the dictionaries directly.
    /// </summary>
    private void Initialize()
    {
      boolMembers.Add(PROP_NAME_ENABLED, false);

      // Direction is kept as a byte and cast to AlarmDirectionEnum on read. The default, 1, is
      // that enum's value 1.
      byteMembers.Add(DIRECTION, 1);

      boolMembers.Add(ACTIVE_ACTOUSTIC, false);
      boolMembers.Add(ACTIVE_ALARM_OUT, false);
      boolMembers.Add(ACTIVE_ON_ERROR, false);
      // LED signalling is the only output enabled by default.
      boolMembers.Add(LED_SIGNAL, true);

      floatMembers.Add(LIMIT, 0.0f);
      floatMembers.Add(HYSTERESIS, 0.0f);
      intMembers.Add(DELAY, 0);

      AlarmEmailSending = new MsgSending(parentConfiguration);

      // This is set on the newly created MsgSending so that each alarm starts with sending on
      // expiration turned on.
      AlarmEmailSending.SendOnExpirationIsUsed = true;

      ValidationError = new ValidationError();
    }

    public AlarmMultilogger(Configuration parentConfiguration)
        : base(parentConfiguration)
    {
      Initialize();
    }

    #endregion

    #region Properties
    public bool Enabled
    {
      get { return boolMembers[PROP_NAME_ENABLED]; }
      set { Setter(PROP_NAME_ENABLED, value); }
    }

    public Melvitia.Types.AlarmDirectionEnum Direction
    {
      get { return (AlarmDirectionEnum)byteMembers[DIRECTION]; }
      set { Setter(DIRECTION, (byte)value); }
    }

    public bool ActivateAcoustic
    {
      get { return boolMembers[ACTIVE_ACTOUSTIC]; }
      set { Setter(ACTIVE_ACTOUSTIC, value); }
    }

    public bool ActivateAlarmOut
    {
      get { return boolMembers[ACTIVE_ALARM_OUT]; }
      set { Setter(ACTIVE_ALARM_OUT, value); }
    }

    public bool ActivateOnError
    {
      get { return boolMembers[ACTIVE_ON_ERROR]; }
      set { Setter(ACTIVE_ON_ERROR, value); }
    }

    public bool LEDSignal
    {
      get { return boolMembers[LED_SIGNAL]; }
      set { Setter(LED_SIGNAL, value); }
    }

    public float Limit
    {
      get { return floatMembers[LIMIT]; }
      set { Setter(LIMIT, value); }
    }

    public float Hysteresis
    {
      get { return floatMembers[HYSTERESIS]; }
      set { Setter(HYSTERESIS, value); }
    }

    public int Delay
    {
      get { return intMembers[DELAY]; }
      set { Setter(DELAY, value); }
    }

    public MsgSending AlarmEmailSending { get; set; }

    #endregion

    #region IDataErrorInfo

    [XmlIgnore]
    public string Error
    {
      get { return null; }
    }

    [XmlIgnore]
    public string this[string propertyName]
    {
      get
      {
        return GetValidationError(propertyName, ValidationType.userInterfaceValidation);
      }
    }
    #endregion

    #region IConfigurationValidation

    [XmlIgnore]
    public ValidationError ValidationError { get; set; }

    /// <summary>
    /// The only entry is an empty name, and GetValidationError matches no case. Validate therefore
    /// reports no errors for an alarm.
    /// </summary>
    private readonly string[] validatedProperties = new string[]
    {
      ""
    };
    public virtual bool Validate()
    {
      ValidationError.ErrorList.Clear();
      return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
    }
    public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
    {
      switch (aPropertyName)
      {

      }
      return null;
    }
    #endregion
  }

  /// <summary>
  /// A logging channel. It is either bound to a DeviceInput by number or left unassigned, in which
  /// case it is treated as analog.
  /// </summary>
  [System.Serializable]
  [XmlRoot("Channel")]
  public class ChannelMultilogger : MSBaseChannel
  {
    #region Constants
    const string INPUT = "Input";
    public const string PROP_NAME_MEASURING = "Measuring";
    const string USE_DEFAULT = "UseDefault";
    const string PHYSICAL_UNIT = "PhysicalUnit";
    public const string PROP_NAME_DESCRIPTION = "Description";
    /// <summary>
    /// Internally the special value for INPUT member is used to treat channel as analog
    /// </summary>
    public const byte INPUT_NOT_ASSIGNED = 255;
    #endregion
    #region Constructors

    private void Initialize()
    {
      // A new channel starts unassigned. GetDataType reports such a channel as analog without
      // looking at the inputs.
      byteMembers.Add(INPUT, INPUT_NOT_ASSIGNED);

      boolMembers.Add(PROP_NAME_MEASURING, true);
      boolMembers.Add(USE_DEFAULT, false);

      stringMembers.Add(PHYSICAL_UNIT, "");
      stringMembers.Add(PROP_NAME_DESCRIPTION, "");

      Type = new ChannelType(parentConfiguration);

      // A channel always carries exactly two alarms. ValidateAlarms validates both.
      Alarms = new AlarmMultilogger[] 
        {
            new AlarmMultilogger(parentConfiguration), 
            new AlarmMultilogger(parentConfiguration)
        };
    }

    public ChannelMultilogger(Configuration parentConfiguration)
        : base(parentConfiguration)
    {
      Initialize();
    }

    public ChannelMultilogger(byte aNumber, Configuration parentConfiguration)
        : base(aNumber, parentConfiguration)
    {
      Initialize();
    }
    #endregion

    #region Properties
    public byte Input
    {
      get { return byteMembers[INPUT]; }
      set { Setter(INPUT, value); }
    }

    public bool Measuring
    {
      get { return boolMembers[PROP_NAME_MEASURING]; }
      set { Setter(PROP_NAME_MEASURING, value); }
    }

    public bool UseDefault
    {
      get { return boolMembers[USE_DEFAULT]; }
      set { Setter(USE_DEFAULT, value); }
    }

    public override string PhysicalUnit
    {
      get { return stringMembers[PHYSICAL_UNIT]; }
      set { Setter(PHYSICAL_UNIT, value); }
    }

    public string Description
    {
      get { return stringMembers[PROP_NAME_DESCRIPTION]; }
      set { Setter(PROP_NAME_DESCRIPTION, value); }
    }

    public AlarmMultilogger[] Alarms { get; set; }

    public ChannelType Type { get; set; }
    #endregion

    #region Public methods

    private readonly string[] validatedProperties = new string[]
    {
      PHYSICAL_UNIT,
      PROP_NAME_DESCRIPTION,
      "Alarms"
    };

    /// <summary>
    /// This short-circuits, so the channel's own properties and alarms are checked only when the
    /// base validation passes.
    /// </summary>
    public override bool Validate()
    {
      return base.Validate()
        && ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
    }
    public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
    {
      string error = null;
      switch (aPropertyName)
      {
        // The physical unit is limited to 6 characters, and the description to 4.
        case PHYSICAL_UNIT:
          {
            error = ConfigurationValidation.ValidateString(
              PhysicalUnit, 6, DevType.Multilogger);
            break;
          }
        case PROP_NAME_DESCRIPTION:
          {
            error = ConfigurationValidation.ValidateString(
              Description, 4, DevType.Multilogger);
            break;
          }
        // Alarm validation runs only during whole-object validation, not for per-field UI checks
        // through the indexer.
        case "Alarms":
          if (aValidationType == ValidationType.globalClassValidation)
          {
            error = ValidateAlarms();
          }
          break;
      }
      // The base class is consulted only when this class found no error, so at most one message is
      // returned per property.
      if (error == null)
      {
        error = base.GetValidationError(aPropertyName, aValidationType);
      }
      return error;
    }

    /// <summary>
    /// This always returns null. Alarm errors reach the caller by being appended to this channel's
    /// ValidationError list, not through the return value.
    /// </summary>
    private string ValidateAlarms()
    {
      foreach (var item in Alarms)
      {
        if (!item.Validate())
        {
          ValidationError.AddError(item.ValidationError.ErrorList);
        }
      }
      return null;
    }

    /// <param name="inputs">Available inputs</param>
    public DataTypeEnum GetDataType(List<DeviceInput> inputs)
    {
      // 255 means the channel is not bound to an input, so it counts as analog.
      if (Input == INPUT_NOT_ASSIGNED)
      {
        return DataTypeEnum.Analog;
      }
      else
      {
        // The match is made on DeviceInput.Number. If inputs is null, Find throws. If no input
        // carries this number, the result is Unknown.
        DeviceInput foundInput = inputs.Find(delegate (DeviceInput _input) { return _input.Number == Input; });
        if (foundInput == null)
        {
          return DataTypeEnum.Unknown;
        }
        else
        {
          // Only probe code 50 (binary input) gives a binary channel. Counter probes (51) and all
          // others count as analog.
          if (foundInput.IsProbeBinary)
          {
            return DataTypeEnum.Binary;
          }
          else
          {
            return DataTypeEnum.Analog;
          }
        }
      }
    }

    public enum DataTypeEnum : int
    {
      Unknown = 0,
      Analog = 1,
      Binary = 2
    };
    #endregion
  }

  /// <summary>
  /// Per-input calibration pair for channels A and B. Each pair is a slope and an offset, and all
  /// four start at 0.
  /// </summary>
  [Serializable]
  [XmlRoot("InputCalibrationConstants")]
  public class InputCalibrationConstants : OnConfigurationModelBase
  {
    #region Constants
    const string CAL_A_K = "CalA_K";
    const string CAL_A_Q = "CalA_Q";
    const string CAL_B_K = "CalB_K";
    const string CAL_B_Q = "CalB_Q";

    private void Initialize()
    {
      floatMembers.Add(CAL_A_K, 0.0f);
      floatMembers.Add(CAL_A_Q, 0.0f);
      floatMembers.Add(CAL_B_K, 0.0f);
      floatMembers.Add(CAL_B_Q, 0.0f);
    }
    #endregion

    #region Constructors       
    public InputCalibrationConstants(Configuration parentConfiguration)
        : base(parentConfiguration)
    {
      Initialize();
    }
    #endregion

    #region Properties
    [XmlElement("CalA_K")]
    public float CalA_K
    {
      get { return floatMembers[CAL_A_K]; }
      set { Setter(CAL_A_K, value); }
    }

    [XmlElement("CalA_Q")]
    public float CalA_Q
    {
      get { return floatMembers[CAL_A_Q]; }
      set { Setter(CAL_A_Q, value); }
    }

    [XmlElement("CalB_K")]
    public float CalB_K
    {
      get { return floatMembers[CAL_B_K]; }
      set { Setter(CAL_B_K, value); }
    }

    [XmlElement("CalB_Q")]
    public float CalB_Q
    {
      get { return floatMembers[CAL_B_Q]; }
      set { Setter(CAL_B_Q, value); }
    }

    #endregion
  }

  /// <summary>
  /// Calibration points for an input. Each is a measured value with its raw ADC reading, for two
  /// points on channels A and B.
  /// </summary>
  [Serializable]
  [XmlRoot("InputServiceInformation")]
  public class InputServiceInformation : OnConfigurationModelBase
  {
    #region Constants
    const string VALUE_1_A = "Value1_A";
    const string VALUE_1_B = "Value1_B";
    const string VALUE_2_A = "Value2_A";
    const string VALUE_2_B = "Value2_B";

    const string ADC_1_A = "ADC1_A";
    const string ADC_1_B = "ADC1_B";
    const string ADC_2_A = "ADC2_A";
    const string ADC_2_B = "ADC2_B";

    private void Initialize()
    {
      floatMembers.Add(VALUE_1_A, 0.0f);
      floatMembers.Add(VALUE_1_B, 0.0f);
      floatMembers.Add(VALUE_2_A, 0.0f);
      floatMembers.Add(VALUE_2_B, 0.0f);

      uintMembers.Add(ADC_1_A, 0);
      uintMembers.Add(ADC_1_B, 0);
      uintMembers.Add(ADC_2_A, 0);
      uintMembers.Add(ADC_2_B, 0);
    }
    #endregion

    #region Constructors       
    public InputServiceInformation(Configuration parentConfiguration)
        : base(parentConfiguration)
    {
      Initialize();
    }
    #endregion

    #region Properties
    [XmlElement("Value1_A")]
    public float Value1_A
    {
      get { return floatMembers[VALUE_1_A]; }
      set { Setter(VALUE_1_A, value); }
    }

    [XmlElement("Value1_B")]
    public float Value1_B
    {
      get { return floatMembers[VALUE_1_B]; }
      set { Setter(VALUE_1_B, value); }
    }

    [XmlElement("Value2_A")]
    public float Value2_A
    {
      get { return floatMembers[VALUE_2_A]; }
      set { Setter(VALUE_2_A, value); }
    }

    [XmlElement("Value2_B")]
    public float Value2_B
    {
      get { return floatMembers[VALUE_2_B]; }
      set { Setter(VALUE_2_B, value); }
    }

    [XmlElement("ADC1_A")]
    public uint ADC1_A
    {
      get { return uintMembers[ADC_1_A]; }
      set { Setter(ADC_1_A, value); }
    }

    [XmlElement("ADC1_B")]
    public uint ADC1_B
    {
      get { return uintMembers[ADC_1_B]; }
      set { Setter(ADC_1_B, value); }
    }

    [XmlElement("ADC2_A")]
    public uint ADC2_A
    {
      get { return uintMembers[ADC_2_A]; }
      set { Setter(ADC_2_A, value); }
    }

    [XmlElement("ADC2_B")]
    public uint ADC2_B
    {
      get { return uintMembers[ADC_2_B]; }
      set { Setter(ADC_2_B, value); }
    }

    #endregion
  }

  [Serializable]
  [XmlRoot("ManufacturingInto")]
  public class ManufacturingInfo : OnConfigurationModelBase
  {
    #region Constants
    const string SERIES = "Series";
    const string NOTE = "Note";
    private void Initialize()
    {
      BoardSerialNumber = new SerialNumberType();
      // Tick 0 equals DateTime.MinValue and is the initial value before a date is set.
      ManufactureDate = new DateTime(0);
      stringMembers.Add(SERIES, "");
      stringMembers.Add(NOTE, "");
    }
    #endregion

    #region Constructors       
    public ManufacturingInfo(Configuration parentConfiguration)
        : base(parentConfiguration)
    {
      Initialize();
    }
    #endregion

    #region Properties
    [XmlElement("BoardSerialNumber")]
    public SerialNumberType BoardSerialNumber { get; set; }

    [XmlElement("ManufactureDate")]
    public DateTime ManufactureDate { get; set; }

    [XmlElement("Series")]
    public string Series
    {
      get { return stringMembers[SERIES]; }
      set { Setter(SERIES, value); }
    }

    [XmlElement("Note")]
    public string Note
    {
      get { return stringMembers[NOTE]; }
      set { Setter(NOTE, value); }
    }

    #endregion
  }

  [Serializable]
  [XmlRoot("ServiceInformation")]
  public class ServiceInformation : OnConfigurationModelBase
  {
    #region Constants
    const string CALIBRATION_DATE = "CalibrationDate";
    private void Initialize()
    {

      // Starts empty. Entries are expected to be added one per input.
      Inputs = new List<InputServiceInformation>();
      ManufacturInfo = new ManufacturingInfo(parentConfiguration);

      // Tick 0, DateTime.MinValue, is the initial value before a calibration is recorded.
      dateTimeMembers.Add(CALIBRATION_DATE, new DateTime(0));
    }
    #endregion

    #region Constructors       
    public ServiceInformation(Configuration parentConfiguration)
        : base(parentConfiguration)
    {
      Initialize();
    }
    #endregion

    #region Properties
    [XmlElement("Inputs")]
    public List<InputServiceInformation> Inputs { get; set; }


    [XmlElement("ManufacturInfo")]
    public ManufacturingInfo ManufacturInfo { get; set; }

    [XmlElement("CalibrationDate")]
    public DateTime CalibrationDate
    {
      get { return dateTimeMembers[CALIBRATION_DATE]; }
      set { Setter(CALIBRATION_DATE, value); }
    }
    #endregion
  }

  [Serializable]
  [XmlRoot("CalibrationConstants")]
  public class CalibrationConstants : OnConfigurationModelBase
  {
    #region Constants
    const string PRESSURE_HW = "PressureHW";
    const string C02_HW = "CO2HW";

    private void Initialize()
    {
      Inputs = new List<InputCalibrationConstants>();

      // Both hardware bytes start at 0.
      byteMembers.Add(PRESSURE_HW, 0);
      byteMembers.Add(C02_HW, 0);
    }
    #endregion
    #region Constructors       
    public CalibrationConstants(Configuration parentConfiguration)
        : base(parentConfiguration)
    {
      Initialize();
    }
    #endregion

    #region Properties
    [XmlElement("Inputs")]
    public List<InputCalibrationConstants> Inputs { get; set; }

    [XmlElement("PressureHW")]
    public byte PressureHW
    {
      get { return byteMembers[PRESSURE_HW]; }
      set { Setter(PRESSURE_HW, value); }
    }

    [XmlElement("CO2HW")]
    public byte CO2HW
    {
      get { return byteMembers[C02_HW]; }
      set { Setter(C02_HW, value); }
    }

    #endregion
  }
}
