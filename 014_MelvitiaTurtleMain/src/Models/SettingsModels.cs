/*
 * Serializable settings models kept with the user settings: display defaults, edit-mode timeouts,
 * the connection for the record export database and the main window's bounds. The notifying models
 * share one pattern. Each setter raises a change notification, while constructors write defaults
 * straight into the fields. CopyFrom assigns property by property, so bound views see each copied
 * value. DisplaySettingsModel also checks its two values against each other.
 */
namespace Melvitia.Turtle.Main.Models
{
    using System;
    using Melvitia.Configuration.Types;

    /// <summary>Kind of a saved connection point</summary>
    public enum ConnectionPointType
    {
        usb,
        serial,
        ethernet,
        group
    }

    /// <summary>How the subfolders of the record files are named</summary>
    public enum SubFolderNamedByEnum
    {
        name,
        serialnumber,
        description
    }

    /// <summary>Program defaults of a new display</summary>
    [Serializable]
    public class DisplaySettingsModel : ModelBaseValidation
    {
        private UInt16 defaultRefreshInterval;
        /// <summary>Refresh interval of the values [s]</summary>
        public UInt16 DefaultRefreshInterval
        { get { return defaultRefreshInterval; } set { defaultRefreshInterval = value; OnPropertyChanged("DefaultRefreshInterval"); } }

        private UInt32 defaultGraphRange;
        /// <summary>Time range of the graph [s]</summary>
        public UInt32 DefaultGraphRange
        { get { return defaultGraphRange; } set { defaultGraphRange = value; OnPropertyChanged("DefaultGraphRange"); } }

        public DisplaySettingsModel()
        {
            // Values refresh every 5 s over a one-hour graph (3600 s), which passes both checks
            // below.
            this.defaultRefreshInterval = 5;
            this.defaultGraphRange = 3600;
        }

        public void CopyFrom(DisplaySettingsModel aFrom)
        {
            this.DefaultRefreshInterval = aFrom.DefaultRefreshInterval;
            this.DefaultGraphRange = aFrom.DefaultGraphRange;
        }

        /// <summary>
        /// Names handed to the validation helper; each must match a case label in
        /// GetValidationError.
        /// </summary>
        readonly string[] validatedProperties = { "DefaultRefreshInterval", "DefaultGraphRange" };
        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            switch (aPropertyName)
            {
                case "DefaultRefreshInterval":
                    // A zero interval is rejected; any value from 1 to 65535 passes this check.
                    if (defaultRefreshInterval == 0) return "Refresh interval must be greater than zero.";
                    break;
                case "DefaultGraphRange":
                    // Compares against the current interval: interval 10 with range 5 fails, range
                    // 10 passes. Changing the interval raises a notification for the interval
                    // only.
                    if (defaultGraphRange < defaultRefreshInterval) return "Graph range must not be shorter than the refresh interval.";
                    break;
            }
            // Null means no error, also for names not listed above.
            return null;
        }

        public override bool Validate()
        {
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }
    }

    /// <summary>Settings of the configuration editor's edit mode</summary>
    [Serializable]
    public class ConfigurationSettingsModel : ModelBaseValidation
    {
        private byte editModeTimeout;
        /// <summary>Minutes without a change after which the edit mode asks to continue</summary>
        public byte EditModeTimeout
        { get { return editModeTimeout; } set { editModeTimeout = value; OnPropertyChanged("EditModeTimeout"); } }

        private byte editModeExitDialogTimeout;
        /// <summary>Seconds the question waits before the edit mode is left</summary>
        public byte EditModeExitDialogTimeout
        { get { return editModeExitDialogTimeout; } set { editModeExitDialogTimeout = value; OnPropertyChanged("EditModeExitDialogTimeout"); } }

        private bool editModeDialogEnabled;
        public bool EditModeDialogEnabled
        { get { return editModeDialogEnabled; } set { editModeDialogEnabled = value; OnPropertyChanged("EditModeDialogEnabled"); } }

        public ConfigurationSettingsModel()
        {
            // Defaults ask after 5 minutes without a change and wait 30 seconds; as bytes, both
            // are capped at 255.
            this.editModeTimeout = 5;
            this.editModeExitDialogTimeout = 30;
            this.editModeDialogEnabled = true;
        }

        public void CopyFrom(ConfigurationSettingsModel aFrom)
        {
            this.EditModeTimeout = aFrom.EditModeTimeout;
            this.EditModeExitDialogTimeout = aFrom.EditModeExitDialogTimeout;
            this.EditModeDialogEnabled = aFrom.EditModeDialogEnabled;
        }
    }

    public enum DatabaseServerTypeEnum
    {
        none,
        mssql
    }

    /// <summary>Connection to the database the records are exported to</summary>
    [Serializable]
    public class DatabaseConnectionParameters : Melvitia.Turtle.Main.ModelBase
    {
        private DatabaseServerTypeEnum serverType;
        public DatabaseServerTypeEnum ServerType
        { get { return serverType; } set { serverType = value; OnPropertyChanged("ServerType"); } }

        private string server;
        public string Server
        { get { return server; } set { server = value; OnPropertyChanged("Server"); } }

        private string database;
        public string Database
        { get { return database; } set { database = value; OnPropertyChanged("Database"); } }

        private bool osAuth;
        /// <summary>Windows authentication (true) or SQL Server authentication</summary>
        public bool OSAuth
        { get { return osAuth; } set { osAuth = value; OnPropertyChanged("OSAuth"); } }

        private string user;
        public string User
        { get { return user; } set { user = value; OnPropertyChanged("User"); } }

        private string password;
        public string Password
        { get { return password; } set { password = value; OnPropertyChanged("Password"); } }

        public DatabaseConnectionParameters()
        {
            // A new connection has no server type and uses Windows authentication; Server,
            // Database, User and Password start as null.
            this.serverType = DatabaseServerTypeEnum.none;
            this.osAuth = true;
        }

        public void CopyFrom(DatabaseConnectionParameters aFrom)
        {
            this.ServerType = aFrom.ServerType;
            this.Server = aFrom.Server;
            this.Database = aFrom.Database;
            this.OSAuth = aFrom.OSAuth;
            this.User = aFrom.User;
            this.Password = aFrom.Password;
        }
    }

    /// <summary>Position and size of the main window</summary>
    [Serializable]
    public class WindowSettings
    {
        /// <summary>
        /// Plain properties without notification: the main window reads them once when it starts
        /// and stores a new instance when it closes.
        /// </summary>
        public double Top { get; set; }
        public double Left { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool Maximized { get; set; }

        public WindowSettings()
        {
            // Only the size has defaults; Top and Left start at 0.
            this.Width = 1024;
            this.Height = 768;
        }
    }
}
