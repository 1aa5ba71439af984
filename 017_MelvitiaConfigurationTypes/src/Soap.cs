#region using

using System.ComponentModel;
using System.Xml.Serialization;
using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;
using System;

#endregion

namespace Melvitia.Configuration.Types
{
    [Serializable]
    [XmlRoot("Soap")]
    public class Soap : OnConfigurationModelBase, IRemoteServer, IDataErrorInfo, IConfigurationValidation
    {
        #region consts

        // nazvy jednotlivych polozek konfigurace
        private const string SERVER = "Server";
        private const string ENABLED = "Enabled";
        private const string PORT = "Port";

        /// <summary>
        /// Název člena cílové webové stránky na XML webovém serveru.
        /// </summary>
        private const string TARGET_PAGE = "TargetPage";

        /// <summary>
        /// Název člena intervalu pro odesílání XML dat.
        /// </summary>
        private const string SENDING_INTERVAL = "SendingInterval";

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

        /// <summary>
        /// Cílová webová stránka na XML webovém serveru.
        /// </summary>
        public string TargetPage
        {
            get { return stringMembers[TARGET_PAGE]; }
            set { Setter(TARGET_PAGE, value); }
        }

        /// <summary>
        /// Interval pro odesílání XML dat.
        /// </summary>
        public uint SendingInterval
        {
            get { return uintMembers[SENDING_INTERVAL]; }
            set { Setter(SENDING_INTERVAL, value); }
        }

        #endregion

        private void Initialize()
        {
            boolMembers.Add(ENABLED, false);
            stringMembers.Add(SERVER, "0.0.0.0");
            uintMembers.Add(PORT, 0);

            stringMembers.Add(TARGET_PAGE, "http://");
            // The interval defaults to 1; its unit is not defined in this class.
            uintMembers.Add(SENDING_INTERVAL, 1);
            this.ValidationError = new ValidationError();
        }

        #region konstruktory
        public Soap(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            this.Initialize(); 
        }
        #endregion // konstruktory

        private readonly string[] validatedProperties = new string[] 
        { 
            SERVER, 
            PORT, 
            SENDING_INTERVAL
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

        [XmlIgnore]
        public ValidationError ValidationError { get; set; }

        public virtual bool Validate()
        {
            this.ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(this.validatedProperties, this.GetValidationError, this.ValidationError); 
        }

        public virtual string GetValidationError(string aProperty, ValidationType aType)
        {
            string msg = null;
            switch (aProperty)
            {
                case SERVER:
                    // The address check is the same as in Email, but with its own localized
                    // message.
                    msg = ConfigurationValidation.ValidateIPAddress(this.Server, StrLocal.ExcMessage7);
                    break;
                default:
                    break;
            }

            return msg;
        }

        private string ValidatePort()
        {
            return null;
       }

        private string ValidateSendingInterval()
        {
            return null;
       }
    }
}
