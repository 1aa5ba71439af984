namespace Melvitia.Configuration.Types.Resources {
	/// <summary>
	///  A strongly-typed resource class for LOCAL strings
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class StrLocal {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal StrLocal() {
		}
		
		/// <summary>
		///  Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melvitia.Configuration.Types.Resources.StrLocal", typeof(StrLocal).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///  Overrides the current thread's CurrentUICulture property for all
		///  resource lookups using this strongly typed resource class.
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
		
		public static string AbsoluteHumidityStr {
			get {
				return ResourceManager.GetString("AbsoluteHumidityStr", resourceCulture);
			}
		}
		
		public static string AbsolutePressureStr {
			get {
				return ResourceManager.GetString("AbsolutePressureStr", resourceCulture);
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
		
		public static string AtmosphericPressureStr {
			get {
				return ResourceManager.GetString("AtmosphericPressureStr", resourceCulture);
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
		
		public static string BinaryInputStr {
			get {
				return ResourceManager.GetString("BinaryInputStr", resourceCulture);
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
		
		public static string CalculatedType1 {
			get {
				return ResourceManager.GetString("CalculatedType1", resourceCulture);
			}
		}
		
		public static string CalculatedType2 {
			get {
				return ResourceManager.GetString("CalculatedType2", resourceCulture);
			}
		}
		
		public static string CalculatedType3 {
			get {
				return ResourceManager.GetString("CalculatedType3", resourceCulture);
			}
		}
		
		public static string CalculatedType4 {
			get {
				return ResourceManager.GetString("CalculatedType4", resourceCulture);
			}
		}
		
		public static string CalculatedType5 {
			get {
				return ResourceManager.GetString("CalculatedType5", resourceCulture);
			}
		}
		
		public static string CalcValid_AssignChNotMeasure {
			get {
				return ResourceManager.GetString("CalcValid_AssignChNotMeasure", resourceCulture);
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
		
		public static string ChannelStr {
			get {
				return ResourceManager.GetString("ChannelStr", resourceCulture);
			}
		}
		
		public static string ChannelType1 {
			get {
				return ResourceManager.GetString("ChannelType1", resourceCulture);
			}
		}
		
		public static string ChannelType10 {
			get {
				return ResourceManager.GetString("ChannelType10", resourceCulture);
			}
		}
		
		public static string ChannelType11 {
			get {
				return ResourceManager.GetString("ChannelType11", resourceCulture);
			}
		}
		
		public static string ChannelType2 {
			get {
				return ResourceManager.GetString("ChannelType2", resourceCulture);
			}
		}
		
		public static string ChannelType3 {
			get {
				return ResourceManager.GetString("ChannelType3", resourceCulture);
			}
		}
		
		public static string ChannelType4 {
			get {
				return ResourceManager.GetString("ChannelType4", resourceCulture);
			}
		}
		
		public static string ChannelType5 {
			get {
				return ResourceManager.GetString("ChannelType5", resourceCulture);
			}
		}
		
		public static string ChannelType6 {
			get {
				return ResourceManager.GetString("ChannelType6", resourceCulture);
			}
		}
		
		public static string ChannelType7 {
			get {
				return ResourceManager.GetString("ChannelType7", resourceCulture);
			}
		}
		
		public static string ChannelType8 {
			get {
				return ResourceManager.GetString("ChannelType8", resourceCulture);
			}
		}
		
		public static string ChannelType9 {
			get {
				return ResourceManager.GetString("ChannelType9", resourceCulture);
			}
		}
		
		public static string ClampStr {
			get {
				return ResourceManager.GetString("ClampStr", resourceCulture);
			}
		}
		
		public static string CO2ConcentrationStr {
			get {
				return ResourceManager.GetString("CO2ConcentrationStr", resourceCulture);
			}
		}
		
		public static string CO2Str {
			get {
				return ResourceManager.GetString("CO2Str", resourceCulture);
			}
		}
		
		public static string ContactLowerCaseStr {
			get {
				return ResourceManager.GetString("ContactLowerCaseStr", resourceCulture);
			}
		}
		
		public static string CounterAbs {
			get {
				return ResourceManager.GetString("CounterAbs", resourceCulture);
			}
		}
		
		public static string CounterRel {
			get {
				return ResourceManager.GetString("CounterRel", resourceCulture);
			}
		}
		
		public static string CounterRelMax {
			get {
				return ResourceManager.GetString("CounterRelMax", resourceCulture);
			}
		}
		
		public static string CounterStr {
			get {
				return ResourceManager.GetString("CounterStr", resourceCulture);
			}
		}
		
		public static string CurrentStr {
			get {
				return ResourceManager.GetString("CurrentStr", resourceCulture);
			}
		}
		
		public static string CzechStr {
			get {
				return ResourceManager.GetString("CzechStr", resourceCulture);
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
		
		public static string DewPointStr {
			get {
				return ResourceManager.GetString("DewPointStr", resourceCulture);
			}
		}
		
		public static string DisabledStr {
			get {
				return ResourceManager.GetString("DisabledStr", resourceCulture);
			}
		}
		
		public static string EnglishStr {
			get {
				return ResourceManager.GetString("EnglishStr", resourceCulture);
			}
		}
		
		public static string EveryDayStr {
			get {
				return ResourceManager.GetString("EveryDayStr", resourceCulture);
			}
		}
		
		public static string ExcAlarmDelay {
			get {
				return ResourceManager.GetString("ExcAlarmDelay", resourceCulture);
			}
		}
		
		public static string ExcAlarmHysteresis {
			get {
				return ResourceManager.GetString("ExcAlarmHysteresis", resourceCulture);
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
		
		public static string ExcMessage13 {
			get {
				return ResourceManager.GetString("ExcMessage13", resourceCulture);
			}
		}
		
		public static string ExcMessage14 {
			get {
				return ResourceManager.GetString("ExcMessage14", resourceCulture);
			}
		}
		
		public static string ExcMessage15 {
			get {
				return ResourceManager.GetString("ExcMessage15", resourceCulture);
			}
		}
		
		public static string ExcMessage16 {
			get {
				return ResourceManager.GetString("ExcMessage16", resourceCulture);
			}
		}
		
		public static string ExcMessage17 {
			get {
				return ResourceManager.GetString("ExcMessage17", resourceCulture);
			}
		}
		
		public static string ExcMessage18 {
			get {
				return ResourceManager.GetString("ExcMessage18", resourceCulture);
			}
		}
		
		public static string ExcMessage19 {
			get {
				return ResourceManager.GetString("ExcMessage19", resourceCulture);
			}
		}
		
		public static string ExcMessage2 {
			get {
				return ResourceManager.GetString("ExcMessage2", resourceCulture);
			}
		}
		
		public static string ExcMessage20 {
			get {
				return ResourceManager.GetString("ExcMessage20", resourceCulture);
			}
		}
		
		public static string ExcMessage21 {
			get {
				return ResourceManager.GetString("ExcMessage21", resourceCulture);
			}
		}
		
		public static string ExcMessage22 {
			get {
				return ResourceManager.GetString("ExcMessage22", resourceCulture);
			}
		}
		
		public static string ExcMessage23 {
			get {
				return ResourceManager.GetString("ExcMessage23", resourceCulture);
			}
		}
		
		public static string ExcMessage24 {
			get {
				return ResourceManager.GetString("ExcMessage24", resourceCulture);
			}
		}
		
		public static string ExcMessage25 {
			get {
				return ResourceManager.GetString("ExcMessage25", resourceCulture);
			}
		}
		
		public static string ExcMessage26 {
			get {
				return ResourceManager.GetString("ExcMessage26", resourceCulture);
			}
		}
		
		public static string ExcMessage27 {
			get {
				return ResourceManager.GetString("ExcMessage27", resourceCulture);
			}
		}
		
		public static string ExcMessage28 {
			get {
				return ResourceManager.GetString("ExcMessage28", resourceCulture);
			}
		}
		
		public static string ExcMessage29 {
			get {
				return ResourceManager.GetString("ExcMessage29", resourceCulture);
			}
		}
		
		public static string ExcMessage3 {
			get {
				return ResourceManager.GetString("ExcMessage3", resourceCulture);
			}
		}
		
		public static string ExcMessage30 {
			get {
				return ResourceManager.GetString("ExcMessage30", resourceCulture);
			}
		}
		
		public static string ExcMessage31 {
			get {
				return ResourceManager.GetString("ExcMessage31", resourceCulture);
			}
		}
		
		public static string ExcMessage32 {
			get {
				return ResourceManager.GetString("ExcMessage32", resourceCulture);
			}
		}
		
		public static string ExcMessage33 {
			get {
				return ResourceManager.GetString("ExcMessage33", resourceCulture);
			}
		}
		
		public static string ExcMessage34 {
			get {
				return ResourceManager.GetString("ExcMessage34", resourceCulture);
			}
		}
		
		public static string ExcMessage35 {
			get {
				return ResourceManager.GetString("ExcMessage35", resourceCulture);
			}
		}
		
		public static string ExcMessage36a {
			get {
				return ResourceManager.GetString("ExcMessage36a", resourceCulture);
			}
		}
		
		public static string ExcMessage36b {
			get {
				return ResourceManager.GetString("ExcMessage36b", resourceCulture);
			}
		}
		
		public static string ExcMessage36c {
			get {
				return ResourceManager.GetString("ExcMessage36c", resourceCulture);
			}
		}
		
		public static string ExcMessage37 {
			get {
				return ResourceManager.GetString("ExcMessage37", resourceCulture);
			}
		}
		
		public static string ExcMessage38 {
			get {
				return ResourceManager.GetString("ExcMessage38", resourceCulture);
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
		
		public static string FalseDesc {
			get {
				return ResourceManager.GetString("FalseDesc", resourceCulture);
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
		
		public static string HouStr {
			get {
				return ResourceManager.GetString("HouStr", resourceCulture);
			}
		}
		
		public static string HtmlStr {
			get {
				return ResourceManager.GetString("HtmlStr", resourceCulture);
			}
		}
		
		public static string HumidexStr {
			get {
				return ResourceManager.GetString("HumidexStr", resourceCulture);
			}
		}
		
		public static string Immediately {
			get {
				return ResourceManager.GetString("Immediately", resourceCulture);
			}
		}
		
		public static string InitialVersionStr {
			get {
				return ResourceManager.GetString("InitialVersionStr", resourceCulture);
			}
		}
		
		public static string InputStr {
			get {
				return ResourceManager.GetString("InputStr", resourceCulture);
			}
		}
		
		public static string InputTypeMiniDin {
			get {
				return ResourceManager.GetString("InputTypeMiniDin", resourceCulture);
			}
		}
		
		public static string InputTypeNA {
			get {
				return ResourceManager.GetString("InputTypeNA", resourceCulture);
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
		
		public static string LowStr {
			get {
				return ResourceManager.GetString("LowStr", resourceCulture);
			}
		}
		
		public static string MaximumStr {
			get {
				return ResourceManager.GetString("MaximumStr", resourceCulture);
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
		
		public static string MinStr {
			get {
				return ResourceManager.GetString("MinStr", resourceCulture);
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
		
		public static string MinutesStr {
			get {
				return ResourceManager.GetString("MinutesStr", resourceCulture);
			}
		}
		
		public static string MixRatioStr {
			get {
				return ResourceManager.GetString("MixRatioStr", resourceCulture);
			}
		}
		
		public static string NoneStr {
			get {
				return ResourceManager.GetString("NoneStr", resourceCulture);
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
		
		public static string OtherStr {
			get {
				return ResourceManager.GetString("OtherStr", resourceCulture);
			}
		}
		
		public static string PINNumber0To9999 {
			get {
				return ResourceManager.GetString("PINNumber0To9999", resourceCulture);
			}
		}
		
		public static string PressureStr {
			get {
				return ResourceManager.GetString("PressureStr", resourceCulture);
			}
		}
		
		public static string ProbeType1 {
			get {
				return ResourceManager.GetString("ProbeType1", resourceCulture);
			}
		}
		
		public static string ProbeType2 {
			get {
				return ResourceManager.GetString("ProbeType2", resourceCulture);
			}
		}
		
		public static string ProbeType3 {
			get {
				return ResourceManager.GetString("ProbeType3", resourceCulture);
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
		
		public static string RelativeCounterStr {
			get {
				return ResourceManager.GetString("RelativeCounterStr", resourceCulture);
			}
		}
		
		public static string RelativeHumidityStr {
			get {
				return ResourceManager.GetString("RelativeHumidityStr", resourceCulture);
			}
		}
		
		public static string Samples {
			get {
				return ResourceManager.GetString("Samples", resourceCulture);
			}
		}
		
		public static string SeaAtmosphericPressureStr {
			get {
				return ResourceManager.GetString("SeaAtmosphericPressureStr", resourceCulture);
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
		
		public static string SecondsStr {
			get {
				return ResourceManager.GetString("SecondsStr", resourceCulture);
			}
		}
		
		public static string SecStr {
			get {
				return ResourceManager.GetString("SecStr", resourceCulture);
			}
		}
		
		public static string SecurityStr {
			get {
				return ResourceManager.GetString("SecurityStr", resourceCulture);
			}
		}
		
		public static string SinceStr {
			get {
				return ResourceManager.GetString("SinceStr", resourceCulture);
			}
		}
		
		public static string SMSSendingMessageOnExpirationDefault {
			get {
				return ResourceManager.GetString("SMSSendingMessageOnExpirationDefault", resourceCulture);
			}
		}
		
		public static string SpecificEnthalpyStr {
			get {
				return ResourceManager.GetString("SpecificEnthalpyStr", resourceCulture);
			}
		}
		
		public static string SpecificHumidityStr {
			get {
				return ResourceManager.GetString("SpecificHumidityStr", resourceCulture);
			}
		}
		
		public static string TemperatureStr {
			get {
				return ResourceManager.GetString("TemperatureStr", resourceCulture);
			}
		}
		
		public static string TextStr {
			get {
				return ResourceManager.GetString("TextStr", resourceCulture);
			}
		}
		
		public static string ThermocoupleStr {
			get {
				return ResourceManager.GetString("ThermocoupleStr", resourceCulture);
			}
		}
		
		public static string TrueDesc {
			get {
				return ResourceManager.GetString("TrueDesc", resourceCulture);
			}
		}
		
		public static string Unknown {
			get {
				return ResourceManager.GetString("Unknown", resourceCulture);
			}
		}
		
		public static string UnkStr {
			get {
				return ResourceManager.GetString("UnkStr", resourceCulture);
			}
		}
		
		public static string UnusedStr {
			get {
				return ResourceManager.GetString("UnusedStr", resourceCulture);
			}
		}
		
		public static string URLSpaceError {
			get {
				return ResourceManager.GetString("URLSpaceError", resourceCulture);
			}
		}
		
		public static string UserPermDescAlarmMute {
			get {
				return ResourceManager.GetString("UserPermDescAlarmMute", resourceCulture);
			}
		}
		
		public static string UserPermDescAll {
			get {
				return ResourceManager.GetString("UserPermDescAll", resourceCulture);
			}
		}
		
		public static string UserPermDescCntReset {
			get {
				return ResourceManager.GetString("UserPermDescCntReset", resourceCulture);
			}
		}
		
		public static string UserPermDescCommonConf {
			get {
				return ResourceManager.GetString("UserPermDescCommonConf", resourceCulture);
			}
		}
		
		public static string UserPermDescExtConf {
			get {
				return ResourceManager.GetString("UserPermDescExtConf", resourceCulture);
			}
		}
		
		public static string UserPermDescJustConf {
			get {
				return ResourceManager.GetString("UserPermDescJustConf", resourceCulture);
			}
		}
		
		public static string UserPermDescMemErase {
			get {
				return ResourceManager.GetString("UserPermDescMemErase", resourceCulture);
			}
		}
		
		public static string UserPermDescRecDownload {
			get {
				return ResourceManager.GetString("UserPermDescRecDownload", resourceCulture);
			}
		}
		
		public static string UserPermNameAlarmMute {
			get {
				return ResourceManager.GetString("UserPermNameAlarmMute", resourceCulture);
			}
		}
		
		public static string UserPermNameAll {
			get {
				return ResourceManager.GetString("UserPermNameAll", resourceCulture);
			}
		}
		
		public static string UserPermNameCntReset {
			get {
				return ResourceManager.GetString("UserPermNameCntReset", resourceCulture);
			}
		}
		
		public static string UserPermNameCommonConf {
			get {
				return ResourceManager.GetString("UserPermNameCommonConf", resourceCulture);
			}
		}
		
		public static string UserPermNameExtConf {
			get {
				return ResourceManager.GetString("UserPermNameExtConf", resourceCulture);
			}
		}
		
		public static string UserPermNameJustConf {
			get {
				return ResourceManager.GetString("UserPermNameJustConf", resourceCulture);
			}
		}
		
		public static string UserPermNameMemErase {
			get {
				return ResourceManager.GetString("UserPermNameMemErase", resourceCulture);
			}
		}
		
		public static string UserPermNameRecDownload {
			get {
				return ResourceManager.GetString("UserPermNameRecDownload", resourceCulture);
			}
		}
		
		public static string UTCStr {
			get {
				return ResourceManager.GetString("UTCStr", resourceCulture);
			}
		}
		
		public static string VersionStr {
			get {
				return ResourceManager.GetString("VersionStr", resourceCulture);
			}
		}
		
		public static string VoltageLowerCaseStr {
			get {
				return ResourceManager.GetString("VoltageLowerCaseStr", resourceCulture);
			}
		}
		
		public static string VoltageStr {
			get {
				return ResourceManager.GetString("VoltageStr", resourceCulture);
			}
		}
		
		public static string XPortStr {
			get {
				return ResourceManager.GetString("XPortStr", resourceCulture);
			}
		}
	}
}
