/*
 * Holds the program-wide settings as a model that raises property-change notifications and
 * validates itself. The constructor sets defaults, and Clone and CopyFrom give deep copies of the
 * three nested models. Validate passes the names in validatedProperties to
 * ConfigurationValidation.IsValid together with GetValidationError and the shared ValidationError
 * collection.
 */
namespace Melvitia.Turtle.Main.Models
{
    using Melvitia.Configuration.Types;

    using System;

    [Serializable]
    public class ProgramSettingsModel : ModelBaseValidation
    {
        #region --- Property ShortcutViewSeconds ---
        private byte shortcutViewSeconds;
        /// <summary>
        /// A byte, so the range is 0 to 255; GetValidationError rejects 0.
        /// </summary>
        public byte ShortcutViewSeconds
        { get { return shortcutViewSeconds; } set { shortcutViewSeconds = value; OnPropertyChanged("ShortcutViewSeconds"); } }
        #endregion Property ShortcutViewSeconds

        #region --- Property DataFolder ---
        private string dataFolder;
        public string DataFolder
        { get { return dataFolder; } set { this.dataFolder = value; OnPropertyChanged("DataFolder"); } }
        #endregion

        #region --- Property SubFolderNamedBy ---
        private SubFolderNamedByEnum subfolderNamedBy;
        public SubFolderNamedByEnum SubFolderNamedBy
        { get { return subfolderNamedBy; } set { this.subfolderNamedBy = value; OnPropertyChanged("SubFolderNamedBy"); } }
        #endregion

        #region --- Property SendDataToDBAuto ---
        private bool sendDataToDBAuto;
        public bool SendDataToDBAuto
        { get { return sendDataToDBAuto; } set { this.sendDataToDBAuto = value; OnPropertyChanged("SendDataToDBAuto"); } }
        #endregion

        #region --- Property Display ---
        private DisplaySettingsModel display;
        public DisplaySettingsModel Display
        { get { return display; } set { display = value; OnPropertyChanged("Display"); } }
        #endregion

        #region --- Property DBConnPars ---
        private DatabaseConnectionParameters dbConnPars;
        public DatabaseConnectionParameters DBConnPars
        { get { return dbConnPars; } set { this.dbConnPars = value; OnPropertyChanged("DBConnPars"); } }
        #endregion

        #region --- Property Config ---
        private ConfigurationSettingsModel config;
        public ConfigurationSettingsModel Config
        { get { return config; } set { this.config = value; OnPropertyChanged("Config"); } }
        #endregion

        public ProgramSettingsModel()
        {
            // Backing fields are set directly, so the constructor raises no notifications for
            // these; only the data folder goes through its property setter.
            this.shortcutViewSeconds = 7;
            this.subfolderNamedBy = SubFolderNamedByEnum.name;
            this.sendDataToDBAuto = false;

            this.display = new DisplaySettingsModel();
            this.dbConnPars = new DatabaseConnectionParameters();
            this.config = new ConfigurationSettingsModel();

            SetDefaultDatafolder();
        }

        internal void SetDefaultDatafolder()
        {
            // Goes through the setter, so this raises a DataFolder change notification.
            this.DataFolder = TurtleConsts.Instance.DefaultDataFolder;
        }

        public override object Clone()
        {
            // MemberwiseClone copies the value fields and strings but would leave the three nested
            // models shared with this instance; each one is replaced by its own clone so editing
            // the copy leaves the original untouched.
            ProgramSettingsModel cloned = (ProgramSettingsModel)this.MemberwiseClone();
            cloned.Display = (DisplaySettingsModel)this.display.Clone();
            cloned.DBConnPars = (DatabaseConnectionParameters)this.dbConnPars.Clone();
            cloned.Config = (ConfigurationSettingsModel)this.config.Clone();

            return cloned;
        }

        public void CopyFrom(ProgramSettingsModel aFrom)
        {
            // Copies into the existing nested models with their CopyFrom instead of replacing
            // them, so anything holding this.Display, DBConnPars or Config keeps the same
            // instance; each setter here raises its change notification.
            this.ShortcutViewSeconds = aFrom.ShortcutViewSeconds;

            this.DataFolder = aFrom.DataFolder;
            this.SubFolderNamedBy = aFrom.SubFolderNamedBy;
            this.SendDataToDBAuto = aFrom.SendDataToDBAuto;

            this.Display.CopyFrom(aFrom.Display);
            this.DBConnPars.CopyFrom(aFrom.DBConnPars);
            this.Config.CopyFrom(aFrom.Config);
        }

        /// <summary>
        /// Property names that Validate hands to ConfigurationValidation.IsValid.
        /// </summary>
        readonly string[] validatedProperties = { "ShortcutViewSeconds", "DataFolder", "Display", "DBConnPars", "Config" };
        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string error = null;

            // Only three names have cases; any other name, DBConnPars and Config included, returns
            // null.
            switch (aPropertyName)
            {
                case "ShortcutViewSeconds":
                    if (shortcutViewSeconds == 0) error = "Time interval must be greater than zero.";
                    break;

                // DataFolder and Display are checked only during whole-class validation, not on
                // each property edit.
                case "DataFolder":
                    if (aValidationType == ValidationType.globalClassValidation)
                        error = ValidateDataFolder();
                    break;

                // ValidateDisplay writes the nested model's errors straight into ValidationError
                // under "Display", so this case still returns null.
                case "Display":
                    if (aValidationType == ValidationType.globalClassValidation) ValidateDisplay();
                    break;

                default:
                    break;
            }

            return error;
        }

        public override bool Validate()
        {
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        /// <summary>
        /// Runs the nested model's own Validate and, when it fails, copies its whole error list in
        /// under "Display".
        /// </summary>
        private void ValidateDisplay()
        {
            if (!this.Display.Validate())
                this.ValidationError.AddError("Display", this.Display.ValidationError.ErrorList);
        }

        private string ValidateDataFolder()
        {
            return null;
        }
    }
}
