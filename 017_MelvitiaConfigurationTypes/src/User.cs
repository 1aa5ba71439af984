using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Melvitia.Types;

namespace Melvitia.Configuration.Types
{
	/// <summary>
	/// Uzivatel Melvitia zarizeni
	/// </summary>
	[Serializable]
	[XmlRoot("User")]
	public class User : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
	{
		/// <summary>
		/// Nemenit - jmena property v tehle classe je pouzivano jako key v do modelu (do hash tabulky) -> pri prejmenovani je nutne upravit i metodu GetValidationError
		/// </summary>
		private const string NAME = "Name";
		private const string PIN = "Pin";

		/// <summary>
		/// Jmeno uzivatele
		/// </summary>
		public string Name
		{
			get { return stringMembers[NAME]; }
			set { Setter(NAME, value); }
		}
		/// <summary>
		/// Heslo uzivatele (8 bytu)
		/// </summary>
		public byte[] Password { get; set; }
		/// <summary>
		/// PIN uzivatele (max 9999)
		/// </summary>
		public UInt32 Pin
		{
			get { return uintMembers[PIN]; }
			set { Setter(PIN, value); }
		}
		/// <summary>
		/// Udelena prava pro uzivatele
		/// </summary>
		public UserPermissionItem UserPermissions { get; set; }
		
		/// <summary>
		/// Default logger data initialization
		/// </summary>
		/// <param name="parentConfiguration">nadrazena konfigurace</param>
		public User(Configuration parentConfiguration) : base(parentConfiguration)
		{
			// Pin 0 marks an unused PIN, as PINEnabled shows.
			uintMembers.Add(PIN, 0);
			stringMembers.Add(NAME, "");

			// Password is a fixed 8-byte buffer that starts all zero.
			Password = new byte[8];
			UserPermissions = new UserPermissionItem(parentConfiguration);

			this.ValidationError = new ValidationError();
		}

		/// <summary>
		/// User without a configuration, as the XML users list reads it.
		/// </summary>
		public User() : this(null)
		{
		}

		/// <summary>
		/// metoda, ktera vraci, zda PIN je z hlediska loggeru pouzitelny
		/// </summary>
		public bool PINEnabled()
		{
			return (Pin != 0);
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

		private readonly string[] validatedProperties = new string[]
		{
			NAME,
			PIN
		};

		/// <summary>
		/// Zvaliduje dceřinné třídy
		/// </summary>
		public virtual bool Validate()
		{
			this.ValidationError.ErrorList.Clear();

			return ConfigurationValidation.IsValid(this.validatedProperties, GetValidationError, ValidationError);
		}

		/// <summary>
		/// Provede validaci pro danou property
		/// </summary>
		public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
		{
			string error = null;
			switch (aPropertyName)
			{
				case User.NAME:
					{
						// Names are checked with the ML4Bol5 rules: up to 16 characters and none
						// of the listed special characters.
						error = ConfigurationValidation.ValidateString(Name, 16, DevType.ML4Bol5);
						break;
					}
				case User.PIN:
					{
						error = ValidatePIN();
						break;
					}
			}

			return error;
		}

		/// <summary>
		/// validace property 'Pin'
		/// </summary>
		private string ValidatePIN()
		{
			// Pin is unsigned, so the only limit is the upper one; four decimal digits at most.
			if (Pin > 9999)
			{
				return Melvitia.Configuration.Types.Resources.StrLocal.ExcMessage5;
			}
			return null;
		}
		#endregion
	}
}
