namespace Melvitia.Configuration.ConfigurationGUI.Resources {
    /// <summary>
    ///   Třída prostředku se silnými typy pro vyhledávání lokalizovaných řetězců atd.
    /// </summary>
    // Tato třída byla automaticky generována pomocí třídy StronglyTypedResourceBuilder
    // a nástroje EXE typu ResGen prostřednictvím nástroje jako např. ResGen nebo Visual Studio.
    // Pro přidání nebo odebrání člena upravte soubor .ResX a spusťte ResGen znovu
    // nebo znovu sestavte projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class StrLocal {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StrLocal() {
        }
        
        /// <summary>
        ///   Vrací ukládanou instanci ResourceManager používanou touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melvitia.Configuration.ConfigurationGUI.Resources.StrLocal", typeof(StrLocal).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Opakuje vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledání prostředků této třídy se silnými typy.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActionOnAlarm {
            get {
                return ResourceManager.GetString("ActionOnAlarm", resourceCulture);
            }
        }
        
        public static string ActiveOnAlarm1 {
            get {
                return ResourceManager.GetString("ActiveOnAlarm1", resourceCulture);
            }
        }
        
        public static string ActiveOnAlarm2 {
            get {
                return ResourceManager.GetString("ActiveOnAlarm2", resourceCulture);
            }
        }
        
        public static string ActiveOnAlarm3 {
            get {
                return ResourceManager.GetString("ActiveOnAlarm3", resourceCulture);
            }
        }
        
        public static string AdvancedCommeterDesc {
            get {
                return ResourceManager.GetString("AdvancedCommeterDesc", resourceCulture);
            }
        }
        
        public static string AdvancedDesc {
            get {
                return ResourceManager.GetString("AdvancedDesc", resourceCulture);
            }
        }
        
        public static string AdvancedMiscTitle {
            get {
                return ResourceManager.GetString("AdvancedMiscTitle", resourceCulture);
            }
        }
        
        public static string AdvancedMiscULDesc {
            get {
                return ResourceManager.GetString("AdvancedMiscULDesc", resourceCulture);
            }
        }
        
        public static string AdvancedTitle {
            get {
                return ResourceManager.GetString("AdvancedTitle", resourceCulture);
            }
        }
        
        public static string AlarmActivateOnErrorInfo {
            get {
                return ResourceManager.GetString("AlarmActivateOnErrorInfo", resourceCulture);
            }
        }
        
        public static string AlarmActivateOnErrorInfoCalc {
            get {
                return ResourceManager.GetString("AlarmActivateOnErrorInfoCalc", resourceCulture);
            }
        }
        
        public static string AlarmDirection1 {
            get {
                return ResourceManager.GetString("AlarmDirection1", resourceCulture);
            }
        }
        
        public static string AlarmDirection2 {
            get {
                return ResourceManager.GetString("AlarmDirection2", resourceCulture);
            }
        }
        
        public static string AlarmEnabledStr {
            get {
                return ResourceManager.GetString("AlarmEnabledStr", resourceCulture);
            }
        }
        
        public static string AlarmEventsDesc {
            get {
                return ResourceManager.GetString("AlarmEventsDesc", resourceCulture);
            }
        }
        
        public static string AlarmEventsTitle {
            get {
                return ResourceManager.GetString("AlarmEventsTitle", resourceCulture);
            }
        }
        
        public static string AlarmInfo1 {
            get {
                return ResourceManager.GetString("AlarmInfo1", resourceCulture);
            }
        }
        
        public static string AlarmInfo2 {
            get {
                return ResourceManager.GetString("AlarmInfo2", resourceCulture);
            }
        }
        
        public static string AlarmInfo3 {
            get {
                return ResourceManager.GetString("AlarmInfo3", resourceCulture);
            }
        }
        
        public static string AlarmInfo4 {
            get {
                return ResourceManager.GetString("AlarmInfo4", resourceCulture);
            }
        }
        
        public static string AlarmMuteControlFromDisabled {
            get {
                return ResourceManager.GetString("AlarmMuteControlFromDisabled", resourceCulture);
            }
        }
        
        public static string AlarmMuteControlFromLocal {
            get {
                return ResourceManager.GetString("AlarmMuteControlFromLocal", resourceCulture);
            }
        }
        
        public static string AlarmMuteControlFromRemote {
            get {
                return ResourceManager.GetString("AlarmMuteControlFromRemote", resourceCulture);
            }
        }
        
        public static string AlarmOutInversion1 {
            get {
                return ResourceManager.GetString("AlarmOutInversion1", resourceCulture);
            }
        }
        
        public static string AlarmOutInversion2 {
            get {
                return ResourceManager.GetString("AlarmOutInversion2", resourceCulture);
            }
        }
        
        public static string AlarmSettingsDesc {
            get {
                return ResourceManager.GetString("AlarmSettingsDesc", resourceCulture);
            }
        }
        
        public static string AlarmSettingsTitle {
            get {
                return ResourceManager.GetString("AlarmSettingsTitle", resourceCulture);
            }
        }
        
        public static string AlarmStr {
            get {
                return ResourceManager.GetString("AlarmStr", resourceCulture);
            }
        }
        
        public static string AlarmWillBeActivated {
            get {
                return ResourceManager.GetString("AlarmWillBeActivated", resourceCulture);
            }
        }
        
        public static string AlarmXSettings {
            get {
                return ResourceManager.GetString("AlarmXSettings", resourceCulture);
            }
        }
        
        public static string BasicSettingsByStr {
            get {
                return ResourceManager.GetString("BasicSettingsByStr", resourceCulture);
            }
        }
        
        public static string BatteryType1 {
            get {
                return ResourceManager.GetString("BatteryType1", resourceCulture);
            }
        }
        
        public static string BatteryType2 {
            get {
                return ResourceManager.GetString("BatteryType2", resourceCulture);
            }
        }
        
        public static string BattTypeLiIon {
            get {
                return ResourceManager.GetString("BattTypeLiIon", resourceCulture);
            }
        }
        
        public static string BattTypeLithium {
            get {
                return ResourceManager.GetString("BattTypeLithium", resourceCulture);
            }
        }
        
        public static string BattVoltStr {
            get {
                return ResourceManager.GetString("BattVoltStr", resourceCulture);
            }
        }
        
        public static string BinTypeDescContactConnected {
            get {
                return ResourceManager.GetString("BinTypeDescContactConnected", resourceCulture);
            }
        }
        
        public static string BinTypeDescContactDisconnected {
            get {
                return ResourceManager.GetString("BinTypeDescContactDisconnected", resourceCulture);
            }
        }
        
        public static string BinTypeDescIsFlooded {
            get {
                return ResourceManager.GetString("BinTypeDescIsFlooded", resourceCulture);
            }
        }
        
        public static string BinTypeDescIsNotFlooded {
            get {
                return ResourceManager.GetString("BinTypeDescIsNotFlooded", resourceCulture);
            }
        }
        
        public static string BinTypeDescMUXOff {
            get {
                return ResourceManager.GetString("BinTypeDescMUXOff", resourceCulture);
            }
        }
        
        public static string BinTypeDescMUXOn {
            get {
                return ResourceManager.GetString("BinTypeDescMUXOn", resourceCulture);
            }
        }
        
        public static string BinTypeDescVoltageHigh {
            get {
                return ResourceManager.GetString("BinTypeDescVoltageHigh", resourceCulture);
            }
        }
        
        public static string BinTypeDescVoltageLow {
            get {
                return ResourceManager.GetString("BinTypeDescVoltageLow", resourceCulture);
            }
        }
        
        public static string CableCorrectionModeLen {
            get {
                return ResourceManager.GetString("CableCorrectionModeLen", resourceCulture);
            }
        }
        
        public static string CableCorrectionModeProbes {
            get {
                return ResourceManager.GetString("CableCorrectionModeProbes", resourceCulture);
            }
        }
        
        public static string CableCorrectionModeResistance {
            get {
                return ResourceManager.GetString("CableCorrectionModeResistance", resourceCulture);
            }
        }
        
        public static string CalculatedStr {
            get {
                return ResourceManager.GetString("CalculatedStr", resourceCulture);
            }
        }
        
        public static string CannotApplySettSelChanNotExist {
            get {
                return ResourceManager.GetString("CannotApplySettSelChanNotExist", resourceCulture);
            }
        }
        
        public static string CannotApplySettSelSettIsUsed {
            get {
                return ResourceManager.GetString("CannotApplySettSelSettIsUsed", resourceCulture);
            }
        }
        
        public static string CelsiusStr {
            get {
                return ResourceManager.GetString("CelsiusStr", resourceCulture);
            }
        }
        
        public static string CelsiusUnit {
            get {
                return ResourceManager.GetString("CelsiusUnit", resourceCulture);
            }
        }
        
        public static string ChannelAlarm1DefinitionTitle {
            get {
                return ResourceManager.GetString("ChannelAlarm1DefinitionTitle", resourceCulture);
            }
        }
        
        public static string ChannelAlarm2DefinitionTitle {
            get {
                return ResourceManager.GetString("ChannelAlarm2DefinitionTitle", resourceCulture);
            }
        }
        
        public static string ChannelAlarmActionsTitle {
            get {
                return ResourceManager.GetString("ChannelAlarmActionsTitle", resourceCulture);
            }
        }
        
        public static string ChannelsDesc {
            get {
                return ResourceManager.GetString("ChannelsDesc", resourceCulture);
            }
        }
        
        public static string ChannelsTitle {
            get {
                return ResourceManager.GetString("ChannelsTitle", resourceCulture);
            }
        }
        
        public static string CntAbsStr {
            get {
                return ResourceManager.GetString("CntAbsStr", resourceCulture);
            }
        }
        
        public static string CntRelStr {
            get {
                return ResourceManager.GetString("CntRelStr", resourceCulture);
            }
        }
        
        public static string CO2Str {
            get {
                return ResourceManager.GetString("CO2Str", resourceCulture);
            }
        }
        
        public static string ComtCloudsettings {
            get {
                return ResourceManager.GetString("ComtCloudsettings", resourceCulture);
            }
        }
        
        public static string ContactLowerCaseStr {
            get {
                return ResourceManager.GetString("ContactLowerCaseStr", resourceCulture);
            }
        }
        
        public static string CustomStr {
            get {
                return ResourceManager.GetString("CustomStr", resourceCulture);
            }
        }
        
        public static string CzechStr {
            get {
                return ResourceManager.GetString("CzechStr", resourceCulture);
            }
        }
        
        public static string DatalinkDesc {
            get {
                return ResourceManager.GetString("DatalinkDesc", resourceCulture);
            }
        }
        
        public static string DataLinkHelpInfoPart1 {
            get {
                return ResourceManager.GetString("DataLinkHelpInfoPart1", resourceCulture);
            }
        }
        
        public static string DataLinkHelpInfoPart2 {
            get {
                return ResourceManager.GetString("DataLinkHelpInfoPart2", resourceCulture);
            }
        }
        
        public static string DatalinkTitle {
            get {
                return ResourceManager.GetString("DatalinkTitle", resourceCulture);
            }
        }
        
        public static string DateTimeDesc {
            get {
                return ResourceManager.GetString("DateTimeDesc", resourceCulture);
            }
        }
        
        public static string DateTimeTitle {
            get {
                return ResourceManager.GetString("DateTimeTitle", resourceCulture);
            }
        }
        
        public static string Day1Str {
            get {
                return ResourceManager.GetString("Day1Str", resourceCulture);
            }
        }
        
        public static string DayOfWeekFriday {
            get {
                return ResourceManager.GetString("DayOfWeekFriday", resourceCulture);
            }
        }
        
        public static string DayOfWeekMonday {
            get {
                return ResourceManager.GetString("DayOfWeekMonday", resourceCulture);
            }
        }
        
        public static string DayOfWeekSaturday {
            get {
                return ResourceManager.GetString("DayOfWeekSaturday", resourceCulture);
            }
        }
        
        public static string DayOfWeekSunday {
            get {
                return ResourceManager.GetString("DayOfWeekSunday", resourceCulture);
            }
        }
        
        public static string DayOfWeekThursday {
            get {
                return ResourceManager.GetString("DayOfWeekThursday", resourceCulture);
            }
        }
        
        public static string DayOfWeekTuesday {
            get {
                return ResourceManager.GetString("DayOfWeekTuesday", resourceCulture);
            }
        }
        
        public static string DayOfWeekWednesday {
            get {
                return ResourceManager.GetString("DayOfWeekWednesday", resourceCulture);
            }
        }
        
        public static string Days14Str {
            get {
                return ResourceManager.GetString("Days14Str", resourceCulture);
            }
        }
        
        public static string Days2Str {
            get {
                return ResourceManager.GetString("Days2Str", resourceCulture);
            }
        }
        
        public static string Days30Str {
            get {
                return ResourceManager.GetString("Days30Str", resourceCulture);
            }
        }
        
        public static string Days3Str {
            get {
                return ResourceManager.GetString("Days3Str", resourceCulture);
            }
        }
        
        public static string Days7Str {
            get {
                return ResourceManager.GetString("Days7Str", resourceCulture);
            }
        }
        
        public static string DecimalPlacesStr {
            get {
                return ResourceManager.GetString("DecimalPlacesStr", resourceCulture);
            }
        }
        
        public static string DefaultStr {
            get {
                return ResourceManager.GetString("DefaultStr", resourceCulture);
            }
        }
        
        public static string DetailDescriptionStr {
            get {
                return ResourceManager.GetString("DetailDescriptionStr", resourceCulture);
            }
        }
        
        public static string DeviceStartDesc {
            get {
                return ResourceManager.GetString("DeviceStartDesc", resourceCulture);
            }
        }
        
        public static string DeviceStartDescRSLogger {
            get {
                return ResourceManager.GetString("DeviceStartDescRSLogger", resourceCulture);
            }
        }
        
        public static string DeviceStartTitle {
            get {
                return ResourceManager.GetString("DeviceStartTitle", resourceCulture);
            }
        }
        
        public static string DevPointOnStr {
            get {
                return ResourceManager.GetString("DevPointOnStr", resourceCulture);
            }
        }
        
        public static string DifferenceStr {
            get {
                return ResourceManager.GetString("DifferenceStr", resourceCulture);
            }
        }
        
        public static string EditDlgRecipEmailTitle {
            get {
                return ResourceManager.GetString("EditDlgRecipEmailTitle", resourceCulture);
            }
        }
        
        public static string EditDlgRecipSMSTitle {
            get {
                return ResourceManager.GetString("EditDlgRecipSMSTitle", resourceCulture);
            }
        }
        
        public static string EmailDesc {
            get {
                return ResourceManager.GetString("EmailDesc", resourceCulture);
            }
        }
        
        public static string EmailTitle {
            get {
                return ResourceManager.GetString("EmailTitle", resourceCulture);
            }
        }
        
        public static string EnergyDesc {
            get {
                return ResourceManager.GetString("EnergyDesc", resourceCulture);
            }
        }
        
        public static string EnergyDescRSLogger {
            get {
                return ResourceManager.GetString("EnergyDescRSLogger", resourceCulture);
            }
        }
        
        public static string EnergyTitle {
            get {
                return ResourceManager.GetString("EnergyTitle", resourceCulture);
            }
        }
        
        public static string EnglishStr {
            get {
                return ResourceManager.GetString("EnglishStr", resourceCulture);
            }
        }
        
        public static string ErrorStr {
            get {
                return ResourceManager.GetString("ErrorStr", resourceCulture);
            }
        }
        
        public static string EthernetDesc {
            get {
                return ResourceManager.GetString("EthernetDesc", resourceCulture);
            }
        }
        
        public static string EthernetTitle {
            get {
                return ResourceManager.GetString("EthernetTitle", resourceCulture);
            }
        }
        
        public static string EveryDayStr {
            get {
                return ResourceManager.GetString("EveryDayStr", resourceCulture);
            }
        }
        
        public static string ExampleShortcutStr {
            get {
                return ResourceManager.GetString("ExampleShortcutStr", resourceCulture);
            }
        }
        
        public static string ExcMessage1 {
            get {
                return ResourceManager.GetString("ExcMessage1", resourceCulture);
            }
        }
        
        public static string ExcMessage10 {
            get {
                return ResourceManager.GetString("ExcMessage10", resourceCulture);
            }
        }
        
        public static string ExcMessage11 {
            get {
                return ResourceManager.GetString("ExcMessage11", resourceCulture);
            }
        }
        
        public static string ExcMessage12 {
            get {
                return ResourceManager.GetString("ExcMessage12", resourceCulture);
            }
        }
        
        public static string ExcMessage2 {
            get {
                return ResourceManager.GetString("ExcMessage2", resourceCulture);
            }
        }
        
        public static string ExcMessage3 {
            get {
                return ResourceManager.GetString("ExcMessage3", resourceCulture);
            }
        }
        
        public static string ExcMessage4 {
            get {
                return ResourceManager.GetString("ExcMessage4", resourceCulture);
            }
        }
        
        public static string ExcMessage5 {
            get {
                return ResourceManager.GetString("ExcMessage5", resourceCulture);
            }
        }
        
        public static string ExcMessage6 {
            get {
                return ResourceManager.GetString("ExcMessage6", resourceCulture);
            }
        }
        
        public static string ExcMessage7 {
            get {
                return ResourceManager.GetString("ExcMessage7", resourceCulture);
            }
        }
        
        public static string ExcMessage8 {
            get {
                return ResourceManager.GetString("ExcMessage8", resourceCulture);
            }
        }
        
        public static string ExcMessage9 {
            get {
                return ResourceManager.GetString("ExcMessage9", resourceCulture);
            }
        }
        
        public static string ExtSigPolaritySwitched {
            get {
                return ResourceManager.GetString("ExtSigPolaritySwitched", resourceCulture);
            }
        }
        
        public static string ExtSigPolarityUnswitched {
            get {
                return ResourceManager.GetString("ExtSigPolarityUnswitched", resourceCulture);
            }
        }
        
        public static string FactoryDefaultDesc {
            get {
                return ResourceManager.GetString("FactoryDefaultDesc", resourceCulture);
            }
        }
        
        public static string FactoryDefaultTitle {
            get {
                return ResourceManager.GetString("FactoryDefaultTitle", resourceCulture);
            }
        }
        
        public static string FahrenheitStr {
            get {
                return ResourceManager.GetString("FahrenheitStr", resourceCulture);
            }
        }
        
        public static string FahrenheitUnit {
            get {
                return ResourceManager.GetString("FahrenheitUnit", resourceCulture);
            }
        }
        
        public static string FinalValuesSame {
            get {
                return ResourceManager.GetString("FinalValuesSame", resourceCulture);
            }
        }
        
        public static string FixLANAdapterValidationCannotBeEmpty {
            get {
                return ResourceManager.GetString("FixLANAdapterValidationCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string FixLANAdapterValidationIllegalCharacter {
            get {
                return ResourceManager.GetString("FixLANAdapterValidationIllegalCharacter", resourceCulture);
            }
        }
        
        public static string FixLANAdapterValidationInvalidFormat {
            get {
                return ResourceManager.GetString("FixLANAdapterValidationInvalidFormat", resourceCulture);
            }
        }
        
        public static string FixLANAdapterValidationPasswordNotRetyped {
            get {
                return ResourceManager.GetString("FixLANAdapterValidationPasswordNotRetyped", resourceCulture);
            }
        }
        
        public static string FixLANAdapterValidationPasswordsDoNotMatch {
            get {
                return ResourceManager.GetString("FixLANAdapterValidationPasswordsDoNotMatch", resourceCulture);
            }
        }
        
        public static string FloodSensor {
            get {
                return ResourceManager.GetString("FloodSensor", resourceCulture);
            }
        }
        
        public static string FmtCableLenCorrectionInfo {
            get {
                return ResourceManager.GetString("FmtCableLenCorrectionInfo", resourceCulture);
            }
        }
        
        public static string FmtGprsDataSendingCountInfo {
            get {
                return ResourceManager.GetString("FmtGprsDataSendingCountInfo", resourceCulture);
            }
        }
        
        public static string FmtGprsDataSendingCountInfoPart2Limit {
            get {
                return ResourceManager.GetString("FmtGprsDataSendingCountInfoPart2Limit", resourceCulture);
            }
        }
        
        public static string FmtGprsDataSendingCountInfoPart2Unlimited {
            get {
                return ResourceManager.GetString("FmtGprsDataSendingCountInfoPart2Unlimited", resourceCulture);
            }
        }
        
        public static string FmtGprsDataSendingIntervalInfo {
            get {
                return ResourceManager.GetString("FmtGprsDataSendingIntervalInfo", resourceCulture);
            }
        }
        
        public static string FmtLANAdapterValidationValueTooBig {
            get {
                return ResourceManager.GetString("FmtLANAdapterValidationValueTooBig", resourceCulture);
            }
        }
        
        public static string FmtLANAdapterValidationValueTooSmall {
            get {
                return ResourceManager.GetString("FmtLANAdapterValidationValueTooSmall", resourceCulture);
            }
        }
        
        public static string FmtMemOccWithLimitInfo {
            get {
                return ResourceManager.GetString("FmtMemOccWithLimitInfo", resourceCulture);
            }
        }
        
        public static string FmtScreenNumBottomLine {
            get {
                return ResourceManager.GetString("FmtScreenNumBottomLine", resourceCulture);
            }
        }
        
        public static string FmtScreenNumTopLine {
            get {
                return ResourceManager.GetString("FmtScreenNumTopLine", resourceCulture);
            }
        }
        
        public static string FmtSMSDataSendingCountInfo {
            get {
                return ResourceManager.GetString("FmtSMSDataSendingCountInfo", resourceCulture);
            }
        }
        
        public static string FmtSMSDataSendingCountInfoPart2Limit {
            get {
                return ResourceManager.GetString("FmtSMSDataSendingCountInfoPart2Limit", resourceCulture);
            }
        }
        
        public static string FmtSMSDataSendingCountInfoPart2Unlimited {
            get {
                return ResourceManager.GetString("FmtSMSDataSendingCountInfoPart2Unlimited", resourceCulture);
            }
        }
        
        public static string FmtSMSDataSendingIntervalInfo {
            get {
                return ResourceManager.GetString("FmtSMSDataSendingIntervalInfo", resourceCulture);
            }
        }
        
        public static string FmtSumAlarmSysInfo {
            get {
                return ResourceManager.GetString("FmtSumAlarmSysInfo", resourceCulture);
            }
        }
        
        public static string FmtSumAlarmSysInfoErr {
            get {
                return ResourceManager.GetString("FmtSumAlarmSysInfoErr", resourceCulture);
            }
        }
        
        public static string GeneralDesc {
            get {
                return ResourceManager.GetString("GeneralDesc", resourceCulture);
            }
        }
        
        public static string GeneralDesc2 {
            get {
                return ResourceManager.GetString("GeneralDesc2", resourceCulture);
            }
        }
        
        public static string GeneralDesc3 {
            get {
                return ResourceManager.GetString("GeneralDesc3", resourceCulture);
            }
        }
        
        public static string GeneralDesc4 {
            get {
                return ResourceManager.GetString("GeneralDesc4", resourceCulture);
            }
        }
        
        public static string GeneralDescModemGSM {
            get {
                return ResourceManager.GetString("GeneralDescModemGSM", resourceCulture);
            }
        }
        
        public static string GeneralDescModemGSMInternet {
            get {
                return ResourceManager.GetString("GeneralDescModemGSMInternet", resourceCulture);
            }
        }
        
        public static string GeneralTitle {
            get {
                return ResourceManager.GetString("GeneralTitle", resourceCulture);
            }
        }
        
        public static string GPRSDataSendingDesc {
            get {
                return ResourceManager.GetString("GPRSDataSendingDesc", resourceCulture);
            }
        }
        
        public static string GPRSDataSendingTitle {
            get {
                return ResourceManager.GetString("GPRSDataSendingTitle", resourceCulture);
            }
        }
        
        public static string GPRSDesc {
            get {
                return ResourceManager.GetString("GPRSDesc", resourceCulture);
            }
        }
        
        public static string GPRSGeneralDesc {
            get {
                return ResourceManager.GetString("GPRSGeneralDesc", resourceCulture);
            }
        }
        
        public static string GPRSTitle {
            get {
                return ResourceManager.GetString("GPRSTitle", resourceCulture);
            }
        }
        
        public static string HighStr {
            get {
                return ResourceManager.GetString("HighStr", resourceCulture);
            }
        }
        
        public static string Hour1Minutes30Str {
            get {
                return ResourceManager.GetString("Hour1Minutes30Str", resourceCulture);
            }
        }
        
        public static string Hour1Str {
            get {
                return ResourceManager.GetString("Hour1Str", resourceCulture);
            }
        }
        
        public static string Hours12Str {
            get {
                return ResourceManager.GetString("Hours12Str", resourceCulture);
            }
        }
        
        public static string Hours24Str {
            get {
                return ResourceManager.GetString("Hours24Str", resourceCulture);
            }
        }
        
        public static string Hours2Str {
            get {
                return ResourceManager.GetString("Hours2Str", resourceCulture);
            }
        }
        
        public static string Hours3Str {
            get {
                return ResourceManager.GetString("Hours3Str", resourceCulture);
            }
        }
        
        public static string Hours4Str {
            get {
                return ResourceManager.GetString("Hours4Str", resourceCulture);
            }
        }
        
        public static string Hours5Str {
            get {
                return ResourceManager.GetString("Hours5Str", resourceCulture);
            }
        }
        
        public static string Hours6Str {
            get {
                return ResourceManager.GetString("Hours6Str", resourceCulture);
            }
        }
        
        public static string Hours8Str {
            get {
                return ResourceManager.GetString("Hours8Str", resourceCulture);
            }
        }
        
        public static string HoursStr {
            get {
                return ResourceManager.GetString("HoursStr", resourceCulture);
            }
        }
        
        public static string HourStr {
            get {
                return ResourceManager.GetString("HourStr", resourceCulture);
            }
        }
        
        public static string HtmlStr {
            get {
                return ResourceManager.GetString("HtmlStr", resourceCulture);
            }
        }
        
        public static string HysteresesStr {
            get {
                return ResourceManager.GetString("HysteresesStr", resourceCulture);
            }
        }
        
        public static string Immediately {
            get {
                return ResourceManager.GetString("Immediately", resourceCulture);
            }
        }
        
        public static string InBattMode {
            get {
                return ResourceManager.GetString("InBattMode", resourceCulture);
            }
        }
        
        public static string InExtPwrMode {
            get {
                return ResourceManager.GetString("InExtPwrMode", resourceCulture);
            }
        }
        
        public static string InformationDesc {
            get {
                return ResourceManager.GetString("InformationDesc", resourceCulture);
            }
        }
        
        public static string InformationTitle {
            get {
                return ResourceManager.GetString("InformationTitle", resourceCulture);
            }
        }
        
        public static string InitialVersionStr {
            get {
                return ResourceManager.GetString("InitialVersionStr", resourceCulture);
            }
        }
        
        public static string InputNoStr {
            get {
                return ResourceManager.GetString("InputNoStr", resourceCulture);
            }
        }
        
        public static string InputsDesc {
            get {
                return ResourceManager.GetString("InputsDesc", resourceCulture);
            }
        }
        
        public static string InputsTitle {
            get {
                return ResourceManager.GetString("InputsTitle", resourceCulture);
            }
        }
        
        public static string InputValuesSame {
            get {
                return ResourceManager.GetString("InputValuesSame", resourceCulture);
            }
        }
        
        public static string InputValueStr {
            get {
                return ResourceManager.GetString("InputValueStr", resourceCulture);
            }
        }
        
        public static string InputValueStr2 {
            get {
                return ResourceManager.GetString("InputValueStr2", resourceCulture);
            }
        }
        
        public static string InternalTempMSPStr {
            get {
                return ResourceManager.GetString("InternalTempMSPStr", resourceCulture);
            }
        }
        
        public static string InvalidInterval {
            get {
                return ResourceManager.GetString("InvalidInterval", resourceCulture);
            }
        }
        
        public static string JsonVersionLatestHelpStr {
            get {
                return ResourceManager.GetString("JsonVersionLatestHelpStr", resourceCulture);
            }
        }
        
        public static string KeepAliveEmail {
            get {
                return ResourceManager.GetString("KeepAliveEmail", resourceCulture);
            }
        }
        
        public static string KeepAliveSMSDesc {
            get {
                return ResourceManager.GetString("KeepAliveSMSDesc", resourceCulture);
            }
        }
        
        public static string KeepAliveSMSMachine {
            get {
                return ResourceManager.GetString("KeepAliveSMSMachine", resourceCulture);
            }
        }
        
        public static string KeepAliveSMSSendingInfo {
            get {
                return ResourceManager.GetString("KeepAliveSMSSendingInfo", resourceCulture);
            }
        }
        
        public static string KeepAliveSMSTitle {
            get {
                return ResourceManager.GetString("KeepAliveSMSTitle", resourceCulture);
            }
        }
        
        public static string LatestStr {
            get {
                return ResourceManager.GetString("LatestStr", resourceCulture);
            }
        }
        
        public static string LCDActivity1 {
            get {
                return ResourceManager.GetString("LCDActivity1", resourceCulture);
            }
        }
        
        public static string LCDActivity2 {
            get {
                return ResourceManager.GetString("LCDActivity2", resourceCulture);
            }
        }
        
        public static string LCDActivity3 {
            get {
                return ResourceManager.GetString("LCDActivity3", resourceCulture);
            }
        }
        
        public static string LCDActivity4 {
            get {
                return ResourceManager.GetString("LCDActivity4", resourceCulture);
            }
        }
        
        public static string LCDDisplayDesc {
            get {
                return ResourceManager.GetString("LCDDisplayDesc", resourceCulture);
            }
        }
        
        public static string LCDDisplayDescRSLogger {
            get {
                return ResourceManager.GetString("LCDDisplayDescRSLogger", resourceCulture);
            }
        }
        
        public static string LCDDisplayTitle {
            get {
                return ResourceManager.GetString("LCDDisplayTitle", resourceCulture);
            }
        }
        
        public static string LCDDisplayTitleRSLogger {
            get {
                return ResourceManager.GetString("LCDDisplayTitleRSLogger", resourceCulture);
            }
        }
        
        public static string LCDLineNoInfo {
            get {
                return ResourceManager.GetString("LCDLineNoInfo", resourceCulture);
            }
        }
        
        public static string LCDLineNone {
            get {
                return ResourceManager.GetString("LCDLineNone", resourceCulture);
            }
        }
        
        public static string LCDLineTime {
            get {
                return ResourceManager.GetString("LCDLineTime", resourceCulture);
            }
        }
        
        public static string LEDAlarmSignalDescription1 {
            get {
                return ResourceManager.GetString("LEDAlarmSignalDescription1", resourceCulture);
            }
        }
        
        public static string LEDAlarmSignalDescription2 {
            get {
                return ResourceManager.GetString("LEDAlarmSignalDescription2", resourceCulture);
            }
        }
        
        public static string LEDOption1 {
            get {
                return ResourceManager.GetString("LEDOption1", resourceCulture);
            }
        }
        
        public static string LEDOption2 {
            get {
                return ResourceManager.GetString("LEDOption2", resourceCulture);
            }
        }
        
        public static string LimitedByTotal {
            get {
                return ResourceManager.GetString("LimitedByTotal", resourceCulture);
            }
        }
        
        public static string LimitedStr {
            get {
                return ResourceManager.GetString("LimitedStr", resourceCulture);
            }
        }
        
        public static string LoadConfiguration {
            get {
                return ResourceManager.GetString("LoadConfiguration", resourceCulture);
            }
        }
        
        public static string Logical0Str {
            get {
                return ResourceManager.GetString("Logical0Str", resourceCulture);
            }
        }
        
        public static string Logical1Str {
            get {
                return ResourceManager.GetString("Logical1Str", resourceCulture);
            }
        }
        
        public static string LowerPointAStr {
            get {
                return ResourceManager.GetString("LowerPointAStr", resourceCulture);
            }
        }
        
        public static string LowStr {
            get {
                return ResourceManager.GetString("LowStr", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogMinMaxResetAllRefMessage {
            get {
                return ResourceManager.GetString("MagnetConflictDialogMinMaxResetAllRefMessage", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogMinMaxResetAllRefQuestion {
            get {
                return ResourceManager.GetString("MagnetConflictDialogMinMaxResetAllRefQuestion", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogMinMaxResetOffRefMessage {
            get {
                return ResourceManager.GetString("MagnetConflictDialogMinMaxResetOffRefMessage", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogMinMaxResetOffRefQuestion {
            get {
                return ResourceManager.GetString("MagnetConflictDialogMinMaxResetOffRefQuestion", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogMinMaxResetOnRefMessage {
            get {
                return ResourceManager.GetString("MagnetConflictDialogMinMaxResetOnRefMessage", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogMinMaxResetOnRefQuestion {
            get {
                return ResourceManager.GetString("MagnetConflictDialogMinMaxResetOnRefQuestion", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogMinMaxResetTitle {
            get {
                return ResourceManager.GetString("MagnetConflictDialogMinMaxResetTitle", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogTurnOffMessage {
            get {
                return ResourceManager.GetString("MagnetConflictDialogTurnOffMessage", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogTurnOffQuestion {
            get {
                return ResourceManager.GetString("MagnetConflictDialogTurnOffQuestion", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogTurnOffTitle {
            get {
                return ResourceManager.GetString("MagnetConflictDialogTurnOffTitle", resourceCulture);
            }
        }
        
        public static string MagnetConflictDialogTurnOnTitle {
            get {
                return ResourceManager.GetString("MagnetConflictDialogTurnOnTitle", resourceCulture);
            }
        }
        
        public static string MaximumStr {
            get {
                return ResourceManager.GetString("MaximumStr", resourceCulture);
            }
        }
        
        public static string MemLimAlarmOnBegin {
            get {
                return ResourceManager.GetString("MemLimAlarmOnBegin", resourceCulture);
            }
        }
        
        public static string MemoryOccupationDesc {
            get {
                return ResourceManager.GetString("MemoryOccupationDesc", resourceCulture);
            }
        }
        
        public static string MemoryOccupationTitle {
            get {
                return ResourceManager.GetString("MemoryOccupationTitle", resourceCulture);
            }
        }
        
        public static string MessageCount {
            get {
                return ResourceManager.GetString("MessageCount", resourceCulture);
            }
        }
        
        public static string MessageNumber {
            get {
                return ResourceManager.GetString("MessageNumber", resourceCulture);
            }
        }
        
        public static string MidnightStr {
            get {
                return ResourceManager.GetString("MidnightStr", resourceCulture);
            }
        }
        
        public static string Min10Str {
            get {
                return ResourceManager.GetString("Min10Str", resourceCulture);
            }
        }
        
        public static string Min15Str {
            get {
                return ResourceManager.GetString("Min15Str", resourceCulture);
            }
        }
        
        public static string Min30Str {
            get {
                return ResourceManager.GetString("Min30Str", resourceCulture);
            }
        }
        
        public static string MinimumStr {
            get {
                return ResourceManager.GetString("MinimumStr", resourceCulture);
            }
        }
        
        public static string Minute0Str {
            get {
                return ResourceManager.GetString("Minute0Str", resourceCulture);
            }
        }
        
        public static string Minute1Str {
            get {
                return ResourceManager.GetString("Minute1Str", resourceCulture);
            }
        }
        
        public static string Minutes10Str {
            get {
                return ResourceManager.GetString("Minutes10Str", resourceCulture);
            }
        }
        
        public static string Minutes15Str {
            get {
                return ResourceManager.GetString("Minutes15Str", resourceCulture);
            }
        }
        
        public static string Minutes20Str {
            get {
                return ResourceManager.GetString("Minutes20Str", resourceCulture);
            }
        }
        
        public static string Minutes2Str {
            get {
                return ResourceManager.GetString("Minutes2Str", resourceCulture);
            }
        }
        
        public static string Minutes30Str {
            get {
                return ResourceManager.GetString("Minutes30Str", resourceCulture);
            }
        }
        
        public static string Minutes3Str {
            get {
                return ResourceManager.GetString("Minutes3Str", resourceCulture);
            }
        }
        
        public static string Minutes40Str {
            get {
                return ResourceManager.GetString("Minutes40Str", resourceCulture);
            }
        }
        
        public static string Minutes4Str {
            get {
                return ResourceManager.GetString("Minutes4Str", resourceCulture);
            }
        }
        
        public static string Minutes5Str {
            get {
                return ResourceManager.GetString("Minutes5Str", resourceCulture);
            }
        }
        
        public static string MinutesShort {
            get {
                return ResourceManager.GetString("MinutesShort", resourceCulture);
            }
        }
        
        public static string MinutesStr {
            get {
                return ResourceManager.GetString("MinutesStr", resourceCulture);
            }
        }
        
        public static string MinuteStr {
            get {
                return ResourceManager.GetString("MinuteStr", resourceCulture);
            }
        }
        
        public static string ModemGprsInternetGeneralPageDesc {
            get {
                return ResourceManager.GetString("ModemGprsInternetGeneralPageDesc", resourceCulture);
            }
        }
        
        public static string ModemGprsInternetGeneralPageDesc1 {
            get {
                return ResourceManager.GetString("ModemGprsInternetGeneralPageDesc1", resourceCulture);
            }
        }
        
        public static string ModemGsmGeneralDesc {
            get {
                return ResourceManager.GetString("ModemGsmGeneralDesc", resourceCulture);
            }
        }
        
        public static string ModemGsmGeneralTitle {
            get {
                return ResourceManager.GetString("ModemGsmGeneralTitle", resourceCulture);
            }
        }
        
        public static string ModemGsmInternetGeneralDesc {
            get {
                return ResourceManager.GetString("ModemGsmInternetGeneralDesc", resourceCulture);
            }
        }
        
        public static string ModemGsmInternetGeneralTitle {
            get {
                return ResourceManager.GetString("ModemGsmInternetGeneralTitle", resourceCulture);
            }
        }
        
        public static string MuteOfSignalizationDesc {
            get {
                return ResourceManager.GetString("MuteOfSignalizationDesc", resourceCulture);
            }
        }
        
        public static string MuteOfSignalizationTitle {
            get {
                return ResourceManager.GetString("MuteOfSignalizationTitle", resourceCulture);
            }
        }
        
        public static string NewDlgRecipEmailTitle {
            get {
                return ResourceManager.GetString("NewDlgRecipEmailTitle", resourceCulture);
            }
        }
        
        public static string NewDlgRecipSMSTitle {
            get {
                return ResourceManager.GetString("NewDlgRecipSMSTitle", resourceCulture);
            }
        }
        
        public static string OFF1Str {
            get {
                return ResourceManager.GetString("OFF1Str", resourceCulture);
            }
        }
        
        public static string OffStr {
            get {
                return ResourceManager.GetString("OffStr", resourceCulture);
            }
        }
        
        public static string OnceOnFriday {
            get {
                return ResourceManager.GetString("OnceOnFriday", resourceCulture);
            }
        }
        
        public static string OnceOnMonday {
            get {
                return ResourceManager.GetString("OnceOnMonday", resourceCulture);
            }
        }
        
        public static string OnceOnSaturday {
            get {
                return ResourceManager.GetString("OnceOnSaturday", resourceCulture);
            }
        }
        
        public static string OnceOnSunday {
            get {
                return ResourceManager.GetString("OnceOnSunday", resourceCulture);
            }
        }
        
        public static string OnceOnThursday {
            get {
                return ResourceManager.GetString("OnceOnThursday", resourceCulture);
            }
        }
        
        public static string OnceOnTuesday {
            get {
                return ResourceManager.GetString("OnceOnTuesday", resourceCulture);
            }
        }
        
        public static string OnceOnWednesday {
            get {
                return ResourceManager.GetString("OnceOnWednesday", resourceCulture);
            }
        }
        
        public static string ONStr {
            get {
                return ResourceManager.GetString("ONStr", resourceCulture);
            }
        }
        
        public static string OtherServicesDesc {
            get {
                return ResourceManager.GetString("OtherServicesDesc", resourceCulture);
            }
        }
        
        public static string OtherServicesTitle {
            get {
                return ResourceManager.GetString("OtherServicesTitle", resourceCulture);
            }
        }
        
        public static string OtherStr {
            get {
                return ResourceManager.GetString("OtherStr", resourceCulture);
            }
        }
        
        public static string PeripheralsDesc {
            get {
                return ResourceManager.GetString("PeripheralsDesc", resourceCulture);
            }
        }
        
        public static string PeripheralsTitle {
            get {
                return ResourceManager.GetString("PeripheralsTitle", resourceCulture);
            }
        }
        
        public static string PhoneNumberInternationalFormatInfo {
            get {
                return ResourceManager.GetString("PhoneNumberInternationalFormatInfo", resourceCulture);
            }
        }
        
        public static string PhoneNumberPlusCharRequiredInfo {
            get {
                return ResourceManager.GetString("PhoneNumberPlusCharRequiredInfo", resourceCulture);
            }
        }
        
        public static string PreferencesDesc {
            get {
                return ResourceManager.GetString("PreferencesDesc", resourceCulture);
            }
        }
        
        public static string PreferencesDesc2 {
            get {
                return ResourceManager.GetString("PreferencesDesc2", resourceCulture);
            }
        }
        
        public static string PreferencesDesc3 {
            get {
                return ResourceManager.GetString("PreferencesDesc3", resourceCulture);
            }
        }
        
        public static string PreferencesDesc4 {
            get {
                return ResourceManager.GetString("PreferencesDesc4", resourceCulture);
            }
        }
        
        public static string PreferencesDesc5 {
            get {
                return ResourceManager.GetString("PreferencesDesc5", resourceCulture);
            }
        }
        
        public static string PreferencesTitle {
            get {
                return ResourceManager.GetString("PreferencesTitle", resourceCulture);
            }
        }
        
        public static string PressCorrModeAltitude {
            get {
                return ResourceManager.GetString("PressCorrModeAltitude", resourceCulture);
            }
        }
        
        public static string PressCorrModeSeaLevel {
            get {
                return ResourceManager.GetString("PressCorrModeSeaLevel", resourceCulture);
            }
        }
        
        public static string PressCorrTypeAbsolutePress {
            get {
                return ResourceManager.GetString("PressCorrTypeAbsolutePress", resourceCulture);
            }
        }
        
        public static string PressCorrTypeSeaLevelPress {
            get {
                return ResourceManager.GetString("PressCorrTypeSeaLevelPress", resourceCulture);
            }
        }
        
        public static string PressureStr {
            get {
                return ResourceManager.GetString("PressureStr", resourceCulture);
            }
        }
        
        public static string RecipientAddressTitleEmail {
            get {
                return ResourceManager.GetString("RecipientAddressTitleEmail", resourceCulture);
            }
        }
        
        public static string RecipientAddressTitleSMS {
            get {
                return ResourceManager.GetString("RecipientAddressTitleSMS", resourceCulture);
            }
        }
        
        public static string RecipientsDescEmail {
            get {
                return ResourceManager.GetString("RecipientsDescEmail", resourceCulture);
            }
        }
        
        public static string RecipientsDescSMS {
            get {
                return ResourceManager.GetString("RecipientsDescSMS", resourceCulture);
            }
        }
        
        public static string RecipientsTitle {
            get {
                return ResourceManager.GetString("RecipientsTitle", resourceCulture);
            }
        }
        
        public static string RecordDesc {
            get {
                return ResourceManager.GetString("RecordDesc", resourceCulture);
            }
        }
        
        public static string RecordHelpInfoNoBinar {
            get {
                return ResourceManager.GetString("RecordHelpInfoNoBinar", resourceCulture);
            }
        }
        
        public static string RecordHelpInfoWithBinar {
            get {
                return ResourceManager.GetString("RecordHelpInfoWithBinar", resourceCulture);
            }
        }
        
        public static string RecordingStr {
            get {
                return ResourceManager.GetString("RecordingStr", resourceCulture);
            }
        }
        
        public static string RecordMode1 {
            get {
                return ResourceManager.GetString("RecordMode1", resourceCulture);
            }
        }
        
        public static string RecordMode2 {
            get {
                return ResourceManager.GetString("RecordMode2", resourceCulture);
            }
        }
        
        public static string RecordMode3 {
            get {
                return ResourceManager.GetString("RecordMode3", resourceCulture);
            }
        }
        
        public static string RecordTitle {
            get {
                return ResourceManager.GetString("RecordTitle", resourceCulture);
            }
        }
        
        public static string RecordType1 {
            get {
                return ResourceManager.GetString("RecordType1", resourceCulture);
            }
        }
        
        public static string RecordType2 {
            get {
                return ResourceManager.GetString("RecordType2", resourceCulture);
            }
        }
        
        public static string RecordType3 {
            get {
                return ResourceManager.GetString("RecordType3", resourceCulture);
            }
        }
        
        public static string RecordTypeManual {
            get {
                return ResourceManager.GetString("RecordTypeManual", resourceCulture);
            }
        }
        
        public static string RecordWriteMethodCyclic {
            get {
                return ResourceManager.GetString("RecordWriteMethodCyclic", resourceCulture);
            }
        }
        
        public static string RecordWriteMethodNonCyclic {
            get {
                return ResourceManager.GetString("RecordWriteMethodNonCyclic", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoBinar {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoBinar", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoCounter16 {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoCounter16", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoCounter32 {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoCounter32", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoCounterDiff {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoCounterDiff", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoCurrent {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoCurrent", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoDewPoint {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoDewPoint", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoHum {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoHum", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoTempDiff {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoTempDiff", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoTempNi {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoTempNi", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoTempPt {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoTempPt", resourceCulture);
            }
        }
        
        public static string RSLoggerInputTypeInfoVoltage {
            get {
                return ResourceManager.GetString("RSLoggerInputTypeInfoVoltage", resourceCulture);
            }
        }
        
        public static string Samples {
            get {
                return ResourceManager.GetString("Samples", resourceCulture);
            }
        }
        
        public static string Second0Str {
            get {
                return ResourceManager.GetString("Second0Str", resourceCulture);
            }
        }
        
        public static string Second1Str {
            get {
                return ResourceManager.GetString("Second1Str", resourceCulture);
            }
        }
        
        public static string SecondPluralStr {
            get {
                return ResourceManager.GetString("SecondPluralStr", resourceCulture);
            }
        }
        
        public static string Seconds10Str {
            get {
                return ResourceManager.GetString("Seconds10Str", resourceCulture);
            }
        }
        
        public static string Seconds15Str {
            get {
                return ResourceManager.GetString("Seconds15Str", resourceCulture);
            }
        }
        
        public static string Seconds20Str {
            get {
                return ResourceManager.GetString("Seconds20Str", resourceCulture);
            }
        }
        
        public static string Seconds2Str {
            get {
                return ResourceManager.GetString("Seconds2Str", resourceCulture);
            }
        }
        
        public static string Seconds30Str {
            get {
                return ResourceManager.GetString("Seconds30Str", resourceCulture);
            }
        }
        
        public static string Seconds5Str {
            get {
                return ResourceManager.GetString("Seconds5Str", resourceCulture);
            }
        }
        
        public static string SecondSingularStr {
            get {
                return ResourceManager.GetString("SecondSingularStr", resourceCulture);
            }
        }
        
        public static string SecondsShort {
            get {
                return ResourceManager.GetString("SecondsShort", resourceCulture);
            }
        }
        
        public static string SecurityCredentials {
            get {
                return ResourceManager.GetString("SecurityCredentials", resourceCulture);
            }
        }
        
        public static string SecurityDescRSLogger {
            get {
                return ResourceManager.GetString("SecurityDescRSLogger", resourceCulture);
            }
        }
        
        public static string SecurityTitle {
            get {
                return ResourceManager.GetString("SecurityTitle", resourceCulture);
            }
        }
        
        public static string SendEmailOnBeginning {
            get {
                return ResourceManager.GetString("SendEmailOnBeginning", resourceCulture);
            }
        }
        
        public static string SendEmailOnExpiration {
            get {
                return ResourceManager.GetString("SendEmailOnExpiration", resourceCulture);
            }
        }
        
        public static string SendEmailStr {
            get {
                return ResourceManager.GetString("SendEmailStr", resourceCulture);
            }
        }
        
        public static string ShowVoltageSettingDescription {
            get {
                return ResourceManager.GetString("ShowVoltageSettingDescription", resourceCulture);
            }
        }
        
        public static string ShowVoltageSettingDescriptionCO2 {
            get {
                return ResourceManager.GetString("ShowVoltageSettingDescriptionCO2", resourceCulture);
            }
        }
        
        public static string SignalizationDesc {
            get {
                return ResourceManager.GetString("SignalizationDesc", resourceCulture);
            }
        }
        
        public static string SignalizationTitle {
            get {
                return ResourceManager.GetString("SignalizationTitle", resourceCulture);
            }
        }
        
        public static string SIMPINHideStr {
            get {
                return ResourceManager.GetString("SIMPINHideStr", resourceCulture);
            }
        }
        
        public static string SimPinSettings {
            get {
                return ResourceManager.GetString("SimPinSettings", resourceCulture);
            }
        }
        
        public static string SIMPINShowStr {
            get {
                return ResourceManager.GetString("SIMPINShowStr", resourceCulture);
            }
        }
        
        public static string SinceStr {
            get {
                return ResourceManager.GetString("SinceStr", resourceCulture);
            }
        }
        
        public static string SMSDesc {
            get {
                return ResourceManager.GetString("SMSDesc", resourceCulture);
            }
        }
        
        public static string SMSGeneralDesc {
            get {
                return ResourceManager.GetString("SMSGeneralDesc", resourceCulture);
            }
        }
        
        public static string SMSTitle {
            get {
                return ResourceManager.GetString("SMSTitle", resourceCulture);
            }
        }
        
        public static string SNMPDesc {
            get {
                return ResourceManager.GetString("SNMPDesc", resourceCulture);
            }
        }
        
        public static string SNMPTitle {
            get {
                return ResourceManager.GetString("SNMPTitle", resourceCulture);
            }
        }
        
        public static string SummaryDesc {
            get {
                return ResourceManager.GetString("SummaryDesc", resourceCulture);
            }
        }
        
        public static string SummaryTitle {
            get {
                return ResourceManager.GetString("SummaryTitle", resourceCulture);
            }
        }
        
        public static string SysAlarmOnBegin {
            get {
                return ResourceManager.GetString("SysAlarmOnBegin", resourceCulture);
            }
        }
        
        public static string SysAlarmOnExp {
            get {
                return ResourceManager.GetString("SysAlarmOnExp", resourceCulture);
            }
        }
        
        public static string SystemFailureDesc {
            get {
                return ResourceManager.GetString("SystemFailureDesc", resourceCulture);
            }
        }
        
        public static string SystemFailureTitle {
            get {
                return ResourceManager.GetString("SystemFailureTitle", resourceCulture);
            }
        }
        
        public static string TempStr {
            get {
                return ResourceManager.GetString("TempStr", resourceCulture);
            }
        }
        
        public static string TextStr {
            get {
                return ResourceManager.GetString("TextStr", resourceCulture);
            }
        }
        
        public static string Thermocouple {
            get {
                return ResourceManager.GetString("Thermocouple", resourceCulture);
            }
        }
        
        public static string ULDataSendingInfoBuffered1 {
            get {
                return ResourceManager.GetString("ULDataSendingInfoBuffered1", resourceCulture);
            }
        }
        
        public static string ULDataSendingInfoBuffered2 {
            get {
                return ResourceManager.GetString("ULDataSendingInfoBuffered2", resourceCulture);
            }
        }
        
        public static string ULoggerAdvancedDesc {
            get {
                return ResourceManager.GetString("ULoggerAdvancedDesc", resourceCulture);
            }
        }
        
        public static string ULoggerAdvancedKeypadDesc {
            get {
                return ResourceManager.GetString("ULoggerAdvancedKeypadDesc", resourceCulture);
            }
        }
        
        public static string ULoggerAdvancedKeypadTitle {
            get {
                return ResourceManager.GetString("ULoggerAdvancedKeypadTitle", resourceCulture);
            }
        }
        
        public static string ULoggerAdvancedPeripheralsDesc {
            get {
                return ResourceManager.GetString("ULoggerAdvancedPeripheralsDesc", resourceCulture);
            }
        }
        
        public static string UnitStr {
            get {
                return ResourceManager.GetString("UnitStr", resourceCulture);
            }
        }
        
        public static string UnknownStr {
            get {
                return ResourceManager.GetString("UnknownStr", resourceCulture);
            }
        }
        
        public static string UnkStr {
            get {
                return ResourceManager.GetString("UnkStr", resourceCulture);
            }
        }
        
        public static string UnlimitedStr {
            get {
                return ResourceManager.GetString("UnlimitedStr", resourceCulture);
            }
        }
        
        public static string UnusedStr {
            get {
                return ResourceManager.GetString("UnusedStr", resourceCulture);
            }
        }
        
        public static string UpperPointBStr {
            get {
                return ResourceManager.GetString("UpperPointBStr", resourceCulture);
            }
        }
        
        public static string UsedRecipOnChanOnBeginInfo {
            get {
                return ResourceManager.GetString("UsedRecipOnChanOnBeginInfo", resourceCulture);
            }
        }
        
        public static string UsedRecipOnChanOnExpInfo {
            get {
                return ResourceManager.GetString("UsedRecipOnChanOnExpInfo", resourceCulture);
            }
        }
        
        public static string UserCalibrationStr {
            get {
                return ResourceManager.GetString("UserCalibrationStr", resourceCulture);
            }
        }
        
        public static string VersionStr {
            get {
                return ResourceManager.GetString("VersionStr", resourceCulture);
            }
        }
        
        public static string Voltage {
            get {
                return ResourceManager.GetString("Voltage", resourceCulture);
            }
        }
        
        public static string VoltageLowerCaseStr {
            get {
                return ResourceManager.GetString("VoltageLowerCaseStr", resourceCulture);
            }
        }
        
        public static string WebDesc {
            get {
                return ResourceManager.GetString("WebDesc", resourceCulture);
            }
        }
        
        public static string WebTitle {
            get {
                return ResourceManager.GetString("WebTitle", resourceCulture);
            }
        }
        
        public static string WhenDisappeares {
            get {
                return ResourceManager.GetString("WhenDisappeares", resourceCulture);
            }
        }
        
        public static string WhenOccures {
            get {
                return ResourceManager.GetString("WhenOccures", resourceCulture);
            }
        }
    }
}
