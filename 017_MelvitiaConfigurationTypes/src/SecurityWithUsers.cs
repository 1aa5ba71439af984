using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types
{
	/// <summary>
	/// Trida poskytuje nastaveni jednotlivych uzivatelu - pouzivano napr u MLTV2 a UL
	/// </summary>
	public class SecurityWithUsers : OnConfigurationModelBase, ISecurity, IDataErrorInfo, IConfigurationValidation
	{
		/// <summary>
		/// Nemenit - jmena property v tehle classe je pouzivano jako key v do modelu (do hash tabulky) -> pri prejmenovani je nutne upravit i metodu GetValidationError
		/// =
		/// Blok informuje o tom zda jsou zapnuta hesla - true = hesla jsou povolena
		/// </summary>
		private const string ENABLED = "Enabled";
		/// <summary>
		/// Seznam uzivatelu
		/// </summary>
		private List<User> users;

		/// <summary>
		/// Zapina pripadne vypina osetreni pristupem pomoci hesel
		/// </summary>
		public bool Enabled
		{
			get { return boolMembers[ENABLED]; }
			set { Setter(ENABLED, value); }
		}
		/// <summary>
		/// Seznam uzivatelu
		/// </summary>
		public List<User> Users
		{
			get { return users; }
			set { users = value; }
		}

		/// <summary>
		/// Konstruktor tridy
		/// </summary>
		public SecurityWithUsers(Configuration parentConf)
			: base(parentConf)
		{
			boolMembers.Add(ENABLED, false);
			Users = new List<User>();

			this.ValidationError = new ValidationError();
		}

		/// <summary>
		/// Pomocna metoda, ktera vraci, zda je mozne pouzit pin v dane polozce
		/// </summary>
		/// <param name="aItem">Polozka, ktera se kontroluje</param>
		/// <returns>True, pokud je polozka konfigurovatelna pomoci pinu, jinak False</returns>
		protected bool InternalPINEnabled(User aItem)
		{
			return aItem.PINEnabled();
		}

		/// <summary>
		/// Metoda, ktera zjistuje, zda lze najit u nektereho z uzivatelu validni PIN
		/// </summary>
		public bool ValidPINExists()
		{
			foreach (User usr in Users)
			{
				if (InternalPINEnabled(usr))
				{
					return true;
				}
			}
			return false;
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
			"Users",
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
				case "Users":
					{
						error = ValidateUsers();
						break;
					}
			}

			return error;
		}

		private string ValidateUsers()
		{
			// Each user is validated in turn, and user errors are merged without a prefix. Two
			// users with a bad Pin leave only the first "Pin" message.
			foreach (IConfigurationValidation config in Users)
			{
				if (!config.Validate())
				{
					this.ValidationError.AddError(config.ValidationError.ErrorList);
				}
			}
			// Returning null keeps IsValid from adding an entry under "Users"; the result depends
			// only on the merged user errors.
			return null;
		}
		#endregion
	}
}
