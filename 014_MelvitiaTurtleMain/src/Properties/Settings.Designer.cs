namespace Melvitia.Turtle.Main.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        #region Constructors
        public Settings()
        {
        }
        #endregion

        #region Event Handlers
        private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e)
        {
        }

        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        #endregion

        #region Properties
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        #endregion

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Melvitia.Turtle.Main.Models.ConnectionOptions ConnectionOptions
        {
            get
            {
                return ((global::Melvitia.Turtle.Main.Models.ConnectionOptions)(this["ConnectionOptions"]));
            }
            set
            {
                this["ConnectionOptions"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Melvitia.Turtle.Main.Models.DisplayOptions DisplayOptions
        {
            get
            {
                return ((global::Melvitia.Turtle.Main.Models.DisplayOptions)(this["DisplayOptions"]));
            }
            set
            {
                this["DisplayOptions"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Melvitia.Turtle.Main.Models.WindowSettings WindowOptions
        {
            get
            {
                return ((global::Melvitia.Turtle.Main.Models.WindowSettings)(this["WindowOptions"]));
            }
            set
            {
                this["WindowOptions"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Melvitia.Turtle.Main.Models.ProgramSettingsModel ProgramOptions
        {
            get
            {
                return ((global::Melvitia.Turtle.Main.Models.ProgramSettingsModel)(this["ProgramOptions"]));
            }
            set
            {
                this["ProgramOptions"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Melvitia.Turtle.Main.Models.FileOptions FileOptions
        {
            get
            {
                return ((global::Melvitia.Turtle.Main.Models.FileOptions)(this["FileOptions"]));
            }
            set
            {
                this["FileOptions"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppVersion
        {
            get
            {
                return ((string)(this["AppVersion"]));
            }
            set
            {
                this["AppVersion"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ShowLicOnStart
        {
            get
            {
                return ((bool)(this["ShowLicOnStart"]));
            }
            set
            {
                this["ShowLicOnStart"] = value;
            }
        }
    }
}
