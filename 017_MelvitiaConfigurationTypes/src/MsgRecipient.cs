using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Třída obsahující konfiguraci příjemce zpráv.
    /// </summary>
    public class MsgRecipient : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
    {
        #region Konstanty
        /// <summary>
        /// Identifikační číslo příjemce zpráv.
        /// </summary>
        private const string PROPERTY_NAME_MSG_USER_ID = "ID";
        /// <summary>
        /// Způsob doručení zpráv.
        /// </summary>
        private const string PROPERTY_NAME_MSG_TYPE = "MessageType";
        /// <summary>
        /// Alias příjemce zpráv.
        /// </summary>
        private const string PROPERTY_NAME_ALIAS = "Alias";
        /// <summary>
        /// Telefonní číslo, nebo emailová adresa příjemce.
        /// </summary>
        private const string PROPERTY_NAME_ADDRESS = "Address";
        /// <summary>
        /// Poznámka ke konfiguraci.
        /// </summary>
        private const string PROPERTY_NAME_NOTE = "Note";
        /// <summary>
        /// Indikuje, zda je konfigurace aktivní.
        /// </summary>
        private const string PROPERTY_NAME_MSG_USER_ENABLE = "Enabled";
        /// <summary>
        /// True, jsou-li zprávy zasílány při alarmu systému.
        /// </summary>
        private const string PROPERTY_NAME_SMS_RECIPIENTS_ON_SYSTEM_ALARMS = "SMSRecipientsOnSystemAlarms";
        /// <summary>
        /// True, jsou-li zprávy zasílány při překročení limitu v paměti poslední události
        /// </summary>
        private const string PROPERTY_NAME_SMS_RECIPIENTS_ON_MEMORY_LIMIT_OVERFLOW = "SMSRecipientsOnMemoryLimitOverflow";

        /// <summary>
        /// Maximální délka alias.
        /// </summary>
        private const int LEN_ALIAS = 24;
        /// <summary>
        /// Maximální délka poznámky.
        /// </summary>
        private const int LEN_NOTE = 24;
        /// <summary>
        /// Maximální délka telefonního čísla včetně znaku +.
        /// </summary>
        private const int LEN_PHONE_NUMBER = 16;
        #endregion // KONSTANTY
        #region Vlastnosti

        /// <summary>
        /// Identifikátor příjemce zpráv.
        /// </summary>
        public byte ID 
        {
            // Reads from the dictionary filled in InitializeMembers; a key missing there would
            // throw at this point.
            get 
            { 
                return this.byteMembers[PROPERTY_NAME_MSG_USER_ID]; 
            }

            set 
            {
                this.Setter(PROPERTY_NAME_MSG_USER_ID, value); 
            }
        }

        /// <summary>
        /// Způsob doručení zpráv.
        /// </summary>
        public MsgSendingType MessageType
        {
            // The enum is stored as a byte, so any MsgSendingType value must fit in 0–255; the
            // default byte 0 maps to whichever member has value 0.
            get
            {
                return (MsgSendingType)(this.byteMembers[PROPERTY_NAME_MSG_TYPE]);
            }

            set
            {
                this.Setter(PROPERTY_NAME_MSG_TYPE, (byte)value);
            }
        }

        /// <summary>
        /// Alias příjemce udávající jeho uživatelské jméno, nebo zařízení.
        /// </summary>
        public string Alias
        {
            get
            {
                return this.stringMembers[PROPERTY_NAME_ALIAS];
            }

            set
            {
                this.Setter(PROPERTY_NAME_ALIAS, value);
            }
        }

        /// <summary>
        /// Telefonní číslo nebo emailová adresa v závislosti na nastaveném způsobu doručení zpráv.
        /// </summary>
        public string Address
        {
            get
            {
                return this.stringMembers[PROPERTY_NAME_ADDRESS];
            }

            set
            {
                this.Setter(PROPERTY_NAME_ADDRESS, value);
            }
        }

        /// <summary>
        /// Poznámka.
        /// </summary>
        public string Note
        {
            get
            {
                return this.stringMembers[PROPERTY_NAME_NOTE];
            }

            set
            {
                this.Setter(PROPERTY_NAME_NOTE, value);
            }
        }

        /// <summary>
        /// Indikuje, zda je konfigurace aktivní.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.boolMembers[PROPERTY_NAME_MSG_USER_ENABLE];
            }

            set
            {
                this.Setter(PROPERTY_NAME_MSG_USER_ENABLE, value);
            }
        }

        /// <summary>
        /// Stored in the same bool dictionary as Enabled, but under a literal key, so renaming the
        /// string breaks the lookup. CreateNewAndCopy and AssignFrom do not carry this flag over.
        /// </summary>
        public bool IsUsed
        {
            get
            {
                return this.boolMembers["IsUsed"];
            }

            set
            {
                this.Setter("IsUsed", value);
            }
        }

        #endregion // Vlastnosti
        #region Metody
        /// <summary>
        /// Inicializuje členské proměnné.
        /// </summary>
        private void InitializeMembers()
        {
            this.byteMembers.Add(PROPERTY_NAME_MSG_USER_ID, 0);
            this.byteMembers.Add(PROPERTY_NAME_MSG_TYPE, 0);
            this.stringMembers.Add(PROPERTY_NAME_ALIAS, "User");
            this.stringMembers.Add(PROPERTY_NAME_ADDRESS, "");
            this.stringMembers.Add(PROPERTY_NAME_NOTE, "");
            this.boolMembers.Add(PROPERTY_NAME_MSG_USER_ENABLE, true);
            this.boolMembers.Add("IsUsed", false);
            // Validate and GetValidationError on this class assume ValidationError is set, so it
            // is created here for every constructor instead of lazily.
            this.ValidationError = new ValidationError();
        }
        #endregion // Metody

        #region Konstruktor
        /// <summary>
        /// Inicializuje novou instanci třídy <see cref="MsgRecipient"/>.
        /// </summary>
        /// <param name="aParentConf">Odkaz na nadřazenou konfiguraci.</param>
        public MsgRecipient(Configuration aParentConf) : base(aParentConf)
        {
            this.InitializeMembers();
        }

        /// <summary>
        /// Inicializuje novou instanci třídy <see cref="MsgRecipient"/>.
        /// </summary>
        /// <param name="aParentConf">Odkaz na nadřazenou konfiguraci.</param>
        /// <param name="aMsgType">Typ zprávového serveru, kterému patří.</param>
        public MsgRecipient(Configuration aParentConf, MsgSendingType aMsgType)
            : base(aParentConf)
        {
            this.InitializeMembers();
            // MessageType is assigned after InitializeMembers because the dictionary entry has to
            // exist before Setter can update it.
            this.MessageType = aMsgType;
        }
        #endregion // Konstruktor

        /// <summary>
        /// Starts from the one-argument constructor, so the copy gets the default dictionaries
        /// before the initializer overwrites six values; IsUsed stays false in the copy whatever
        /// the source holds.
        /// </summary>
        public MsgRecipient CreateNewAndCopy()
        {
            return new MsgRecipient(this.parentConfiguration)
            {
                ID = this.ID,
                MessageType = this.MessageType,
                Alias = this.Alias,
                Address = this.Address,
                Note = this.Note,
                Enabled = this.Enabled
            };
        }

        /// <summary>
        /// Copies the same six values as CreateNewAndCopy and leaves this instance's IsUsed, parent
        /// configuration and ValidationError untouched.
        /// </summary>
        public void AssignFrom(MsgRecipient aRecipient)
        {
            this.ID = aRecipient.ID;
            this.MessageType = aRecipient.MessageType;
            this.Alias = aRecipient.Alias;
            this.Address = aRecipient.Address;
            this.Note = aRecipient.Note;
            this.Enabled = aRecipient.Enabled;
        }

        public string Error
        {
            get { return null; }
        }

        private readonly string[] validatedProperties = new string[] { PROPERTY_NAME_ALIAS, PROPERTY_NAME_NOTE, PROPERTY_NAME_ADDRESS };

        /// <summary>
        /// IDataErrorInfo indexer used by WPF binding; properties not listed in GetValidationError
        /// return null and show as valid.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                return this.GetValidationError(propertyName, ValidationType.userInterfaceValidation);
            }
        }

        public ValidationError ValidationError { get; set; }

        public virtual bool Validate()
        {
            // Clearing first stops errors from an earlier run from building up in the list.
            this.ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(this.validatedProperties, this.GetValidationError, this.ValidationError);
        }

        public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string msg = null;

            switch (aPropertyName)
            {
                case PROPERTY_NAME_ALIAS:
                    msg = ConfigurationValidation.ValidateString(this.Alias, LEN_ALIAS, DevType.oldEcom300);
                    break;

                case PROPERTY_NAME_NOTE:
                    msg = ConfigurationValidation.ValidateString(this.Note, LEN_NOTE, DevType.oldEcom300);
                    break;

                case PROPERTY_NAME_ADDRESS:
                    msg = this.ValidateAddress();
                    break;

                default:
                    break;
            }

            return msg;
        }

        /// <summary>
        /// Any delivery mode other than eml is checked as a phone number.
        /// </summary>
        private string ValidateAddress()
        {
            if (this.MessageType.Equals(MsgSendingType.eml))
            {
                return this.ValidateEmailAddress();
            }
            else
            {
                return this.ValidatePhoneNumber();
            }
        }

        private string ValidateEmailAddress()
        {
            // Limits the e-mail address to 40 characters.
            return ConfigurationValidation.ValidateEmailSyntax(this.Address, 40, false);
        }

        private string ValidatePhoneNumber()
        {
            // Requires a leading + followed by 7 to 15 digits, so the longest match is 16
            // characters, which equals LEN_PHONE_NUMBER; "+420123456789" passes, while
            // "420123456789" and "+42 0123" fail.
            string phoneNumberPattern = @"^\+\d{7,15}$";

            // The length check comes first so that an overlong value gets the length message
            // instead of the format message. An empty Address, the default, fails the pattern.
            if (this.Address.Length > LEN_PHONE_NUMBER)
            {
                return string.Format(StrLocal.ExcMessage3, LEN_PHONE_NUMBER);
            }
             
            if (!Regex.IsMatch(this.Address, phoneNumberPattern))
            {
                return StrLocal.ExcMessage38;
            }
            else
            {
                return null;
            }
        }

        public override string ToString()
        {
            // The parts are joined with single spaces, so empty Address and Note leave trailing
            // spaces, e.g. "User  ".
            return this.Alias + " " + this.Address + " " + this.Note;
        }
    }
}
