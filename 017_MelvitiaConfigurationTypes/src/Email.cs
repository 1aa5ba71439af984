#region using

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;
using System;

#endregion

namespace Melvitia.Configuration.Types
{
    [Serializable]
    [XmlRoot("Email")]
    public class Email : OnConfigurationModelBase, IRemoteServer, IDataErrorInfo, IConfigurationValidation
    {
        #region consts

        // nazvy jednotlivych polozek konfigurace
        private const string SERVER = "Server";
        /// <summary>
        /// Public, unlike the other keys, so this name can be used outside the class.
        /// </summary>
        public const string ENABLED = "Enabled";
        private const string PORT = "Port";

        /// <summary>
        /// Název člena kolekce příjemců.
        /// </summary>
        private const string PROP_NAME_RECIPIENTS = "Recipients";
        
        #endregion

        #region vlastnosti

        public bool Enabled
        {
            get { return boolMembers[ENABLED]; }
            set { Setter(ENABLED, value); }
        }

        public uint Port
        {
            get { return uintMembers[PORT]; }
            set { Setter(PORT, value); }
        }

        public string Server
        {
            get { return stringMembers[SERVER]; }
            set { Setter(SERVER, value); }
        }

        public ObservableCollection<MsgRecipient> Recipients { get; set; }

        #endregion

        private void Initialize()
        {
            boolMembers.Add(ENABLED, false);
            stringMembers.Add(SERVER, "0.0.0.0");
            uintMembers.Add(PORT, 0);
            Recipients = new ObservableCollection<MsgRecipient>();
            this.ValidationError = new ValidationError();
        } 

        #region konstruktory
        public Email(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            this.Initialize(); 
        }
        #endregion // konstruktory

        private readonly string[] validatedProperties = new string[] 
        { 
            SERVER, 
            PROP_NAME_RECIPIENTS
        };

        public string Error
        {
            get { return null; }
        }

        public string this[string propertyName]
        {
            get
            {
                return this.GetValidationError(propertyName, ValidationType.userInterfaceValidation);
            }
        }

        /// <summary>
        /// Validation state is excluded from XML serialization; it is rebuilt by the constructor.
        /// </summary>
        [XmlIgnore]
        public ValidationError ValidationError { get; set; }

        public virtual bool Validate()
        {
            this.ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(this.validatedProperties, this.GetValidationError, this.ValidationError); 
        }

        public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string msg = null;
            switch (aPropertyName)
            {
                case SERVER:
                    msg = ConfigurationValidation.ValidateIPAddress(this.Server, StrLocal.ExcMessage6);
                  
                    break;
                case PROP_NAME_RECIPIENTS:
                    msg = this.ValidateRecipient();
                    break;
                default:
                    break;
            }
            return msg;
        }

        /// <summary>
        /// Per-recipient errors are added straight into this object's ValidationError and null is
        /// always returned, so the Recipients entry never gives an indexer message of its own. It
        /// runs inside IsValid after the ErrorList has been cleared.
        /// </summary>
        private string ValidateRecipient()
        {
            foreach (MsgRecipient recipient in this.Recipients)
            {
                if (!recipient.Validate())
                {
                    // Each recipient's Validate clears only its own list before this copy is made.
                    this.ValidationError.AddError(recipient.ValidationError.ErrorList);
                }
            }

            return null;
        }

    }
}
