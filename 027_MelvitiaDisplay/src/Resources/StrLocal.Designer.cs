namespace Melvitia.Display.Resources {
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
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melvitia.Display.Resources.StrLocal", typeof(StrLocal).Assembly);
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
		
		public static string CalculatedStr {
			get {
				return ResourceManager.GetString("CalculatedStr", resourceCulture);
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
		
		public static string HumidexStr {
			get {
				return ResourceManager.GetString("HumidexStr", resourceCulture);
			}
		}
		
		public static string LogMessageEvent1 {
			get {
				return ResourceManager.GetString("LogMessageEvent1", resourceCulture);
			}
		}
		
		public static string LogMessageEvent2 {
			get {
				return ResourceManager.GetString("LogMessageEvent2", resourceCulture);
			}
		}
		
		public static string LogMessageEvent3 {
			get {
				return ResourceManager.GetString("LogMessageEvent3", resourceCulture);
			}
		}
		
		public static string MixRatioStr {
			get {
				return ResourceManager.GetString("MixRatioStr", resourceCulture);
			}
		}
		
		public static string NAStr {
			get {
				return ResourceManager.GetString("NAStr", resourceCulture);
			}
		}
		
		public static string NotSetStr {
			get {
				return ResourceManager.GetString("NotSetStr", resourceCulture);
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
		
		public static string UnavailableStr {
			get {
				return ResourceManager.GetString("UnavailableStr", resourceCulture);
			}
		}
	}
}
