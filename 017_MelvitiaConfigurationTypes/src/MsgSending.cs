using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Třída obsahující konfiguraci zasílání zpráv.
    /// </summary>
    public class MsgSending : OnConfigurationModelBase, IConfigurationValidation, IDataErrorInfo
    {
        #region Konstanty
        /// <summary>
        /// Název členské proměnné textové zprávy, která se odesílá 
        /// při zahájení sledování vozidla.
        /// </summary>
        private const string PROPERTY_NAME_MESSAGE_ON_BEGINNING = "MessageOnBeginning";
        /// <summary>
        /// Název členské proměnné textové zprávy, která se odesílá 
        /// při ukončení sledování vozidla.
        /// </summary>
        private const string PROPERTY_NAME_MESSAGE_ON_EXPIRATION = "MessageOnExpiration";
        /// <summary>
        /// Název členský proměnné udávající, zda je sledování vozidla časově omezeno, 
        /// či nikoliv.
        /// </summary>
        private const string PROPERTY_NAME_SEND_ON_EXPIRATION_IS_USED = "SendOnExpirationIsUsed";
        /// <summary>
        /// Maximální délka zprávy odesílané při zahájení sledování.
        /// </summary>
        private const int LEN_MESSAGE_ON_BEGINNING = 16;
        /// <summary>
        /// Maximální délka zprávy odesílané při ukončení sledování.
        /// </summary>
        private const int LEN_MESSAGE_ON_EXPIRATION = 16;
        #endregion // Konstanty
        #region Vlastnosti

        /// <summary>
		/// Seznam uživatelů, kteří jsou informováni o zahájení sledování vozidla.
        /// </summary>
        public ObservableCollection<MsgRecipient> SendOnBeginning { get; set; }
		/// <summary>
		/// Seznam uživatelů, kteří jsou informováni o ukončení sledování vozidla.
		/// </summary>
        public ObservableCollection<MsgRecipient> SendOnExpiration { get; set; }

        /// <summary>
        /// Indikuje, zda je sledování a dohled vozidla časově omezeno, či nikoliv.
        /// </summary>
        public bool SendOnExpirationIsUsed
        {
            get
            {
                return this.boolMembers[PROPERTY_NAME_SEND_ON_EXPIRATION_IS_USED];
            }

            set
            {
                this.Setter(PROPERTY_NAME_SEND_ON_EXPIRATION_IS_USED, value);
            }
        }

        /// <summary>
        /// Zpráva, která se odesílá uživatelům při zahájení sledování a dohledu vozidla.
        /// </summary>
        public string MessageOnBeginning
        {
            get
            {
                return this.stringMembers[PROPERTY_NAME_MESSAGE_ON_BEGINNING];
            }

            set
            {
                this.Setter(PROPERTY_NAME_MESSAGE_ON_BEGINNING, value);
            }
        }
        /// <summary>
        /// Zpráva, která se odesílá uživatelům při ukončení sledování a dohledu vozidla.
        /// </summary>
        public string MessageOnExpiration
        {
            get
            {
                return this.stringMembers[PROPERTY_NAME_MESSAGE_ON_EXPIRATION];
            }

            set
            {
                this.Setter(PROPERTY_NAME_MESSAGE_ON_EXPIRATION, value);
            }
        }
        #endregion // Vlastnosti
        #region Metody

        public string Error
        {
            get { return null; }
        }

        private readonly string[] validatedProperties = new string[] 
        { 
            PROPERTY_NAME_MESSAGE_ON_BEGINNING,
            PROPERTY_NAME_MESSAGE_ON_EXPIRATION
        };

        public string this[string propertyName]
        {
            get
            {
                return this.GetValidationError(propertyName, ValidationType.userInterfaceValidation);
            }
        }

        public ValidationError ValidationError { get; set; }

        /// <summary>
        /// Unlike the other classes, ValidationError is created lazily here because
        /// InitializeMembers does not set it.
        /// </summary>
        public bool Validate()
        {
            if (this.ValidationError == null)
            {
                this.ValidationError = new ValidationError();
            }
            this.ValidationError.ErrorList.Clear();
            // Only the two message texts are checked; the recipients in SendOnBeginning and
            // SendOnExpiration are not validated here.
            return ConfigurationValidation.IsValid(this.validatedProperties, this.GetValidationError, this.ValidationError);
        }

        public string GetValidationError(string aPropertyName, ValidationType aType)
        {
            string msg = null;

            switch (aPropertyName)
            {
                case PROPERTY_NAME_MESSAGE_ON_BEGINNING:
                    msg = ConfigurationValidation.ValidateString(
                            this.MessageOnBeginning,
                            LEN_MESSAGE_ON_BEGINNING,
                            DevType.oldEcom300);
                    break;

                case PROPERTY_NAME_MESSAGE_ON_EXPIRATION:
                    msg = ConfigurationValidation.ValidateString(
                            this.MessageOnExpiration,
                            LEN_MESSAGE_ON_EXPIRATION,
                            DevType.oldEcom300);
                    break;

                default:
                    break;
            }
            return msg;
        }

        /// <summary>
        /// Inicializuje členské proměnné.
        /// </summary>
        private void InitializeMembers()
        {
            // The collections are created before any binding can touch them; they start empty and
            // hold no recipients by default.
            this.SendOnBeginning = new ObservableCollection<MsgRecipient>();
            this.SendOnExpiration = new ObservableCollection<MsgRecipient>();
            this.stringMembers.Add(PROPERTY_NAME_MESSAGE_ON_BEGINNING, string.Empty);
            // The beginning message defaults to empty while the expiration message defaults to a
            // localized text. Both are limited to 16 characters, which applies to that localized
            // default too.
            this.stringMembers.Add(PROPERTY_NAME_MESSAGE_ON_EXPIRATION, StrLocal.SMSSendingMessageOnExpirationDefault);
            this.boolMembers.Add(PROPERTY_NAME_SEND_ON_EXPIRATION_IS_USED, false); 
        }
		#endregion // Metody

		#region Konstruktor
        /// <summary>
		/// Inicializuje novou instanci třídy <see cref="MsgSending"/>.
		/// </summary>
		/// <param name="aParentConf">Odkaz na nadřazenou konfiguraci.</param>
        public MsgSending(Configuration aParentConf) : base(aParentConf)
        {
            this.InitializeMembers();
        }
        #endregion // Konstruktor
    }
}
