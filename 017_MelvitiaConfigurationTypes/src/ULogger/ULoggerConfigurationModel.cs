using System.Collections.Generic;
using System.Collections.ObjectModel;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.Types.ULogger
{
  /// <summary>
  /// Groups channel types by kind so adjustment handling can test membership. The sets are public
  /// mutable static fields, so a change made anywhere is visible to all users.
  /// </summary>
  public static class ChannelTypeHashSets
  {
    public static HashSet<ChannelTypeEnum> ChannelResistADC = new HashSet<ChannelTypeEnum>() { ChannelTypeEnum.resistADC1KL, ChannelTypeEnum.resistADC1KH, ChannelTypeEnum.resistADC2KInput1, ChannelTypeEnum.resistADC2KInput2, ChannelTypeEnum.resistADC4KInput1, ChannelTypeEnum.resistADC4KInput2, ChannelTypeEnum.resistADC4KInput3, ChannelTypeEnum.resistADC4KInput4 };
    /// <summary>
    /// The relative humidity channels of the digital T/RH probe are listed with the temperature
    /// channels.
    /// </summary>
    public static HashSet<ChannelTypeEnum> ChannelTemperature = new HashSet<ChannelTypeEnum>() { ChannelTypeEnum.digiInternalADT7310, ChannelTypeEnum.digiInternalADT7320, ChannelTypeEnum.trhDigiRHExternal, ChannelTypeEnum.trhDigiRHInternal, ChannelTypeEnum.trhDigiTExternal, ChannelTypeEnum.trhDigiTInternal, ChannelTypeEnum.internalMSPTemperature };
    /// <summary>
    /// The battery voltage channel is included here but is not in ChannelDeviceAdjustment.
    /// </summary>
    public static HashSet<ChannelTypeEnum> ChannelVoltage = new HashSet<ChannelTypeEnum>() { ChannelTypeEnum.voltage10VInput1, ChannelTypeEnum.voltage10VInput2, ChannelTypeEnum.voltage10VInput3, ChannelTypeEnum.voltage10VInput4, ChannelTypeEnum.batteryVoltage };
    public static HashSet<ChannelTypeEnum> ChannelCurrent = new HashSet<ChannelTypeEnum>() { ChannelTypeEnum.current420mAInput1, ChannelTypeEnum.current420mAInput2, ChannelTypeEnum.current420mAInput3, ChannelTypeEnum.current420mAInput4 };

    /// <summary>
    /// Only the internal T/RH channels are included, not the external ones. The 70 mV inputs appear
    /// both here and in ChannelThermocouple.
    /// </summary>
    public static HashSet<ChannelTypeEnum> ChannelDeviceAdjustment = new HashSet<ChannelTypeEnum>() {
      ChannelTypeEnum.resistADC1KL, ChannelTypeEnum.resistADC1KH, ChannelTypeEnum.resistADC2KInput1, ChannelTypeEnum.resistADC2KInput2, ChannelTypeEnum.resistADC4KInput1, 
          ChannelTypeEnum.resistADC4KInput2, ChannelTypeEnum.resistADC4KInput3, ChannelTypeEnum.resistADC4KInput4,ChannelTypeEnum.digiInternalADT7310, ChannelTypeEnum.digiInternalADT7320, 
          ChannelTypeEnum.trhDigiRHInternal, ChannelTypeEnum.trhDigiTInternal, ChannelTypeEnum.voltage10VInput1, ChannelTypeEnum.voltage10VInput2, ChannelTypeEnum.voltage10VInput3, 
          ChannelTypeEnum.voltage10VInput4, ChannelTypeEnum.current420mAInput1, ChannelTypeEnum.current420mAInput2, ChannelTypeEnum.current420mAInput3, ChannelTypeEnum.current420mAInput4, 
          ChannelTypeEnum.atmosphericPressure, ChannelTypeEnum.co2, ChannelTypeEnum.co2Percent, ChannelTypeEnum.voltage70mVInput1, ChannelTypeEnum.voltage70mVInput2, ChannelTypeEnum.voltage70mVInput3,
          ChannelTypeEnum.voltage70mVInput4 };

    public static HashSet<ChannelTypeEnum> ChannelDPNoAdjustment = new HashSet<ChannelTypeEnum>() {
      ChannelTypeEnum.dewPointInput1, ChannelTypeEnum.dewPointInput2, ChannelTypeEnum.dewPointInput3, ChannelTypeEnum.dewPointInput4
    };
    /// <summary>
    /// The thermocouple inputs are the 70 mV voltage channels.
    /// </summary>
    public static HashSet<ChannelTypeEnum> ChannelThermocouple = new HashSet<ChannelTypeEnum>() { 
      ChannelTypeEnum.voltage70mVInput1, ChannelTypeEnum.voltage70mVInput2, ChannelTypeEnum.voltage70mVInput3, ChannelTypeEnum.voltage70mVInput4 
    };
  }

  /// <summary>
  /// Display and button settings for the device terminal, kept in the base class's name-keyed
  /// stores. The getters index by name, so each name must be added in InitializeMembers before it
  /// is read.
  /// </summary>
  public class DeviceTerminal : OnConfigurationModelBase
  {
    // LCD
    public bool LCDEnabled { get { return boolMembers["LCDEnabled"]; } set { Setter("LCDEnabled", value); } }
    public bool KeypadEnabled { get { return boolMembers["KeypadEnabled"]; } set { Setter("KeypadEnabled", value); } }
    public bool LCDAuto { get { return boolMembers["LCDAuto"]; } set { Setter("LCDAuto", value); } }
    public bool ShowMinMaxWhenLCDAuto { get { return boolMembers["ShowMinMaxWhenLCDAuto"]; } set { Setter("ShowMinMaxWhenLCDAuto", value); } }
    // Buttons
    public bool SwitchOnDeviceByButton { get { return boolMembers["SwitchOnDeviceByButton"]; } set { Setter("SwitchOnDeviceByButton", value); } }
    public bool SwitchOffDeviceByButton { get { return boolMembers["SwitchOffDeviceByButton"]; } set { Setter("SwitchOffDeviceByButton", value); } }
    public bool MinMaxResetByButton { get { return boolMembers["MinMaxResetByButton"]; } set { Setter("MinMaxResetByButton", value); } }
    /// <summary>
    /// Enum values are stored as bytes, so every value of LCDActivityEnum and LCDIntensityEnum must
    /// fit in a byte.
    /// </summary>
    public LCDActivityEnum LCDActivity { get { return (LCDActivityEnum)byteMembers["LCDActivity"]; } set { Setter("LCDActivity", (byte)value); } }
    public LCDIntensityEnum LCDIntensity { get { return (LCDIntensityEnum)byteMembers["LCDIntensity"]; } set { Setter("LCDIntensity", (byte)value); } }

    // Screens shown on the terminal
    public ObservableCollection<DeviceScreen> ScreenPreferences { get; set; }

    public DeviceTerminal(Configuration aParentConfiguration)
      : base(aParentConfiguration)
    {
      InitializeMembers();
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each name may be added only once per instance.
    /// Every option is enabled by default, and the display defaults to full intensity and the
    /// Time_in_10_s activity setting.
    /// </summary>
    private void InitializeMembers()
    {
      // LCD
      boolMembers.Add("LCDEnabled", true);
      boolMembers.Add("KeypadEnabled", true);
      boolMembers.Add("LCDAuto", true);
      boolMembers.Add("ShowMinMaxWhenLCDAuto", true);
      //Buttons 
      boolMembers.Add("SwitchOnDeviceByButton", true);
      boolMembers.Add("SwitchOffDeviceByButton", true);
      boolMembers.Add("MinMaxResetByButton", true);

      byteMembers.Add("LCDActivity", (byte)LCDActivityEnum.Time_in_10_s);
      byteMembers.Add("LCDIntensity", (byte)LCDIntensityEnum.full);

      ScreenPreferences = new ObservableCollection<DeviceScreen>();
    }
  }

}
