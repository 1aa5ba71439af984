namespace CalleLia.Resources {
    /// <summary>
    ///   Trida pro vyhledani lokalizovanych retezcu atd.
    /// </summary>
    // Tato trida byla generovana automaticky spolecnosti StronglyTypedResourceBuilder
    // tridou pomoci nastroje jako ResGen nebo Visual Studio.
    // Chcete-li pridat nebo odebrat clen, upravte soubor .ResX a potom spuste ResGen
    // s dalsim argumentem /str nebo znovu sestavte sadu Visual Studio.
    // Aby se zachovalo predstihove generovani stringu jazyka C#, je toto chovani zakazano ve verzi vestaveneho kodu .NET 4.0.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TextToUI {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextToUI() {
        }
        
        /// <summary>
        ///   Vraci tridou ResourceManager pouzitou touto tridou ulozenou v mezipameti.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalleLia.Resources.TextToUI", typeof(TextToUI).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Prepisuje vlastnost CurrentUICulture aktualniho vlakna pro vsechna
        ///   vyhledavani prostredku pomoci teto silne typovane tridy prostredku.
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
        
        public static string hour1 {
            get {
                return ResourceManager.GetString("hour1", resourceCulture);
            }
        }
        
        public static string hour12 {
            get {
                return ResourceManager.GetString("hour12", resourceCulture);
            }
        }
        
        public static string hour24 {
            get {
                return ResourceManager.GetString("hour24", resourceCulture);
            }
        }
        
        public static string hour3 {
            get {
                return ResourceManager.GetString("hour3", resourceCulture);
            }
        }
        
        public static string hour6 {
            get {
                return ResourceManager.GetString("hour6", resourceCulture);
            }
        }
        
        public static string Immediately {
            get {
                return ResourceManager.GetString("Immediately", resourceCulture);
            }
        }
        
        public static string LoraSensor {
            get {
                return ResourceManager.GetString("LoraSensor", resourceCulture);
            }
        }
        
        public static string min1 {
            get {
                return ResourceManager.GetString("min1", resourceCulture);
            }
        }
        
        public static string min10 {
            get {
                return ResourceManager.GetString("min10", resourceCulture);
            }
        }
        
        public static string min20 {
            get {
                return ResourceManager.GetString("min20", resourceCulture);
            }
        }
        
        public static string min30 {
            get {
                return ResourceManager.GetString("min30", resourceCulture);
            }
        }
        
        public static string min5 {
            get {
                return ResourceManager.GetString("min5", resourceCulture);
            }
        }
        
        public static string MS {
            get {
                return ResourceManager.GetString("MS", resourceCulture);
            }
        }
        
        public static string SigfoxSensor {
            get {
                return ResourceManager.GetString("SigfoxSensor", resourceCulture);
            }
        }
        
        public static string ULogger {
            get {
                return ResourceManager.GetString("ULogger", resourceCulture);
            }
        }
        
        public static string WebSensor {
            get {
                return ResourceManager.GetString("WebSensor", resourceCulture);
            }
        }
        
        public static string WifiSensor {
            get {
                return ResourceManager.GetString("WifiSensor", resourceCulture);
            }
        }
    }
}
