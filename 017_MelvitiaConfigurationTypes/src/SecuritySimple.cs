using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using Melvitia.Types;

namespace Melvitia.Configuration.Types
{
	/// <summary>
	/// Trida poskytuje nastaveni pristupu k zarizeni
	/// </summary>
	public class SecuritySimple
		: ModelBase
		, ISecurity
		, IDataErrorInfo
		, IConfigurationValidation
	{
		/// <summary>
		/// Blok obsahujici data o nastaveni zabezpečení přístupu pro daný typ zařízení.
		/// </summary>
		private const int SIZE_PASSWORD_HASH = 12;
		private const string ENABLED = "Enabled";
		private const string PASSWORD_HASH = "PasswordHash";

		private bool enabled;
		/// <summary>
		/// Možnost aktivace zabezpečení přístupu pomocí hesla - true = zabezpečení je aktivní
		/// </summary>
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				// The change notification fires only when the value really changes.
				if (enabled != value)
				{
					this.enabled = value;
					this.OnPropertyChanged(SecuritySimple.ENABLED);
				}
			}
		}
		/// <summary>
		/// Zahashovane heslo.
		/// </summary>
		public byte[] PasswordHash
		{
			get;
			set;
		}

		public SecuritySimple()
		{
			this.enabled = false;
			this.PasswordHash = new byte[SecuritySimple.SIZE_PASSWORD_HASH];

			this.ValidationError = new ValidationError();
		}

		#region IDataErrorInfo
		[XmlIgnore]
		public string Error
		{
			get { return null; }
		}
		[XmlIgnore]
		public string this[string propertyName]
		{
			get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); }
		}
		#endregion

		#region ValidationRules
		[XmlIgnore]
		public ValidationError ValidationError { get; set; }

		/// <summary>
		/// This placeholder name is never used, because Validate does not call IsValid.
		/// </summary>
		private readonly string[] validatedProperties = new string[]
		{
			"<property_name>",
		};

		/// <summary>
		/// Vymaze seznam chyb, trida nema co validovat
		/// </summary>
		public virtual bool Validate()
		{
			// The error list is cleared and the result is always true.
			this.ValidationError.ErrorList.Clear();

			return true;
		}

		/// <summary>
		/// Provede validaci pro danou property
		/// </summary>
		public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
		{
			return null;
		}
		#endregion
	}
}
