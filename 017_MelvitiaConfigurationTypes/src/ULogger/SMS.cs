/*
 * Models SMS alarm settings as two configuration objects whose scalar values live in the base
 * class's keyed member tables: SMSRecipient holds one recipient's ID, alias, phone number, note
 * and enabled flag, and SMSSending holds two message texts, a flag and two recipient collections.
 * Getters read table entries by name constant and setters go through the base Setter, so
 * InitializeMembers must add each key in the constructor first. Both classes route IDataErrorInfo
 * lookups and Validate through GetValidationError, which checks only the names in
 * validatedProperties.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;

namespace Melvitia.Configuration.Types.ULogger
{
	public class SMSRecipient : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
	{
		/// <summary>
		/// Key names for the member tables; the same strings are matched in GetValidationError's
		/// switch, so renaming one changes both storage and validation.
		/// </summary>
		private const string PROPERTY_NAME_SMS_USER_ID = "ID";
		private const string PROPERTY_NAME_ALIAS = "Alias";
		private const string PROPERTY_NAME_PHONE_NUMBER = "PhoneNumber";
		private const string PROPERTY_NAME_NOTE = "Note";
		private const string PROPERTY_NAME_SMS_USER_ENABLE = "Enabled";
		private const string PROPERTY_NAME_SMS_RECIPIENTS_ON_SYSTEM_ALARMS = "SMSRecipientsOnSystemAlarms";
		private const string PROPERTY_NAME_SMS_RECIPIENTS_ON_MEMORY_LIMIT_OVERFLOW = "SMSRecipientsOnMemoryLimitOverflow";
		
		/// <summary>
		/// Maximum lengths passed to the checks; LEN_PHONE_NUMBER equals one optional '+' plus the
		/// 15 digits the phone pattern allows.
		/// </summary>
		private const int LEN_ALIAS = 24;
		private const int LEN_NOTE = 24;
		private const int LEN_PHONE_NUMBER = 16;

		public byte ID { get { return byteMembers[PROPERTY_NAME_SMS_USER_ID]; } set { Setter(PROPERTY_NAME_SMS_USER_ID, value); } }
		
		public string Alias { get { return stringMembers[PROPERTY_NAME_ALIAS]; } set { Setter(PROPERTY_NAME_ALIAS, value); } }
		
		public string PhoneNumber { get { return stringMembers[PROPERTY_NAME_PHONE_NUMBER]; } set { Setter(PROPERTY_NAME_PHONE_NUMBER, value); } }
		
		public string Note { get { return stringMembers[PROPERTY_NAME_NOTE]; } set { Setter(PROPERTY_NAME_NOTE, value); } }
		
		public bool Enabled { get { return boolMembers[PROPERTY_NAME_SMS_USER_ENABLE]; } set { Setter(PROPERTY_NAME_SMS_USER_ENABLE, value); } }
		
		/// <summary>
		/// Seeds each table entry with its default (ID 0, alias "User", empty phone and note,
		/// enabled); the getters above rely on these keys existing.
		/// </summary>
		private void InitializeMembers()
		{
			byteMembers.Add(PROPERTY_NAME_SMS_USER_ID, 0);
			stringMembers.Add(PROPERTY_NAME_ALIAS, "User");
			stringMembers.Add(PROPERTY_NAME_PHONE_NUMBER, "");
			stringMembers.Add(PROPERTY_NAME_NOTE, "");
			boolMembers.Add(PROPERTY_NAME_SMS_USER_ENABLE, true);
		}

		/// <summary>
		/// Свойства, подлежащие валидации.
		/// </summary>
		private readonly string[] validatedProperties = { PROPERTY_NAME_ALIAS, PROPERTY_NAME_NOTE, PROPERTY_NAME_PHONE_NUMBER };
		
		public SMSRecipient(Configuration aParentConf) : base(aParentConf)
		{
			InitializeMembers();
		}
		
		/// <summary>
		/// Builds a duplicate tied to the same parent configuration: the constructor seeds
		/// defaults, then the initializer overwrites all five values through the property setters.
		/// </summary>
		public SMSRecipient CreateNewAndCopy()
		{
			return new SMSRecipient(parentConfiguration)
			{
				ID = this.ID,
				Alias = this.Alias,
				PhoneNumber = this.PhoneNumber,
				Note = this.Note,
				Enabled = this.Enabled
			};
		}
		
		/// <summary>
		/// Copies the same five values into this existing instance through Setter, keeping this
		/// object's identity.
		/// </summary>
		public void AssignFrom(SMSRecipient aRecipient)
		{
			this.ID = aRecipient.ID;
			this.Alias = aRecipient.Alias;
			this.PhoneNumber = aRecipient.PhoneNumber;
			this.Note = aRecipient.Note;
			this.Enabled = aRecipient.Enabled;
		}
		
		#region IDataErrorInfo Members
		public string Error { get { return null; } }

		/// <summary>
		/// Always validates in UI mode and returns null when the property is valid or is not one of
		/// the checked names.
		/// </summary>
		public string this[string propertyName] { get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); } }
		#endregion IDataErrorInfo Members

		public ValidationError ValidationError { get; set; }


		#region IConfigurationValidation members

		///Метод, выполняющий валидацию в соответствии с правилами, заданными в функции GetValidationError(string aPropertyName, ValidationType aType).
		/// <returns> Возвращает, истинное значение, если вся модель конфигурации прошла проверку, и ложный, если есть хотя бы одна неправильная конфигурация.</returns>
		public virtual bool Validate()
		{
			//Очищаем внутrеннюю коллекцию ошибок.
			ValidationError.ErrorList.Clear();

			// Hands the validated names, GetValidationError as the per-name check, and
			// ValidationError to the shared helper, whose result becomes the return value.
			return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
		}

		public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
		{
			string error = null;

			switch (aPropertyName)
			{
				// ID and Enabled have no case, so they always come back with a null error.
				case PROPERTY_NAME_ALIAS:
					error = ConfigurationValidation.ValidateString(Alias, LEN_ALIAS, DevType.Melvitia);
					break;
				case PROPERTY_NAME_NOTE:
					error = ConfigurationValidation.ValidateString(Note, LEN_NOTE, DevType.Melvitia);
					break;
				case PROPERTY_NAME_PHONE_NUMBER:
					error = ValidatePhoneNumber();
					break;
			}
			return error;
		}

		/// <summary>
		/// Checks length before format, so an overlong number gets only the length message: 17
		/// digits exceeds 16 and returns ExcMessage3 filled with 16, while "12345" passes the
		/// length check but fails the pattern (optional '+', then 7 to 15 digits) and gets the
		/// three-line format message; "+1234567" passes both and yields null.
		/// </summary>
		private string ValidatePhoneNumber()
		{
			string recipientPhoneNumberTemplate = @"^\+?\d{7,15}$";
			
			if (PhoneNumber.Length > LEN_PHONE_NUMBER)
				return string.Format(StrLocal.ExcMessage3, LEN_PHONE_NUMBER);

			if(!Regex.IsMatch(PhoneNumber, recipientPhoneNumberTemplate))
				return StrLocal.ExcMessage36a + "\n   " + StrLocal.ExcMessage36b + "\n   " + StrLocal.ExcMessage36c;

			return null;
		}
		#endregion IConfigurationValidation members
	}

	public class SMSSending : OnConfigurationModelBase, IConfigurationValidation, IDataErrorInfo
	{
		private const string PROPERTY_NAME_MESSAGE_ON_BEGINNING = "MessageOnBeginning";
		private const string PROPERTY_NAME_MESSAGE_ON_EXPIRATION = "MessageOnExpiration";
		private const string PROPERTY_NAME_SEND_ON_EXPIRATION_IS_USED = "SendOnExpirationIsUsed";

		private const int LEN_MESSAGE_ON_BEGINNING = 16;
		private const int LEN_MESSAGE_ON_EXPIRATION = 16;

		/// <summary>
		/// Recipient lists for the two messages; they are plain properties outside the member
		/// tables, not set through Setter and not checked by this class's Validate.
		/// </summary>
		public ObservableCollection<SMSRecipient> SendOnBeginning { get; set; }
		public ObservableCollection<SMSRecipient> SendOnExpiration { get; set; }

		public bool SendOnExpirationIsUsed { get { return boolMembers[PROPERTY_NAME_SEND_ON_EXPIRATION_IS_USED]; } set { Setter(PROPERTY_NAME_SEND_ON_EXPIRATION_IS_USED, value); } }

		public string MessageOnBeginning { get { return stringMembers[PROPERTY_NAME_MESSAGE_ON_BEGINNING]; } set { Setter(PROPERTY_NAME_MESSAGE_ON_BEGINNING, value); } }
		public string MessageOnExpiration { get { return stringMembers[PROPERTY_NAME_MESSAGE_ON_EXPIRATION]; } set { Setter(PROPERTY_NAME_MESSAGE_ON_EXPIRATION, value); } }

		#region IDataErrorInfo members

		public string Error
		{
			get { return null; }
		}

		public string this[string propertyName]
		{
			get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); }
		}

		#endregion IDataErrorInfo members

		#region IConfigurationValidation members

		public ValidationError ValidationError { get; set; }

		public bool Validate()
		{
			ValidationError.ErrorList.Clear();

			return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
		}

		public string GetValidationError(string aPropertyName, ValidationType aType)
		{
			string error = null;

			// Only the two message texts are checked, each against a 16-character limit by the
			// same string check used for recipient aliases.
			switch (aPropertyName)
			{
				case PROPERTY_NAME_MESSAGE_ON_BEGINNING:
					error = (ConfigurationValidation.ValidateString(MessageOnBeginning, LEN_MESSAGE_ON_BEGINNING, DevType.Melvitia));
					break;
				case PROPERTY_NAME_MESSAGE_ON_EXPIRATION:
					error = (ConfigurationValidation.ValidateString(MessageOnExpiration, LEN_MESSAGE_ON_EXPIRATION, DevType.Melvitia));
					break;
			}
			return error;
		}
		#endregion IConfigurationValidation members

		/// <summary>
		/// Creates empty recipient collections and seeds the message and flag keys; the expiration
		/// message starts from a localized resource default, the beginning message starts empty and
		/// the flag off.
		/// </summary>
		private void InitializeMembers()
		{
			SendOnBeginning = new ObservableCollection<SMSRecipient>();
			SendOnExpiration = new ObservableCollection<SMSRecipient>();

			stringMembers.Add(PROPERTY_NAME_MESSAGE_ON_BEGINNING, string.Empty);
			stringMembers.Add(PROPERTY_NAME_MESSAGE_ON_EXPIRATION, StrLocal.SMSSendingMessageOnExpirationDefault);

			boolMembers.Add(PROPERTY_NAME_SEND_ON_EXPIRATION_IS_USED, false);
		}

		private readonly string[] validatedProperties = { PROPERTY_NAME_MESSAGE_ON_BEGINNING, PROPERTY_NAME_MESSAGE_ON_EXPIRATION };

		public SMSSending(Configuration aParentConf) : base(aParentConf)
		{
			InitializeMembers();
		}
	}
}
