using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Melvitia.Types;

namespace Melvitia.Configuration.Types
{
	/// <summary>
	/// Trida obsahuje data potrebna pro lineárni přepočet vstupních analogových veličin na fyzikální jednotky.
	/// </summary>
	[Serializable]
	[XmlRoot("UserCalibration")]
	public class UserCalibration : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
	{
		/// <summary>
		/// Nemenit - jmena property v tehle classe je pouzivano jako key v do modelu (do hash tabulky) -> pri prejmenovani je nutne upravit i metodu GetValidationError
		/// </summary>
		private const string ENABLED = "Enabled";
		/// <summary>
		/// These strings are dictionary keys in the base class and also the names
		/// GetValidationError switches on. They must stay equal to the property names.
		/// </summary>
		private const string POINT_A_SOURCE = "PointASource";
		private const string POINT_B_SOURCE = "PointBSource";
		private const string POINT_A_TARGET = "PointATarget";
		private const string POINT_B_TARGET = "PointBTarget";

		/// <summary>
		/// Určuje, zda bude pro daný kanál používán lineární přepočet.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return boolMembers[ENABLED];
			}
			set
			{
				Setter(ENABLED, value);
			}
		}
		/// <summary>
		/// Zdrojová hodnota v bodě A
		/// </summary>
		public float PointASource
		{
			get
			{
				return floatMembers[POINT_A_SOURCE];
			}
			set
			{
				Setter(POINT_A_SOURCE, value);
			}
		}
		/// <summary>
		/// Zdrojová hodnota v bodě B
		/// </summary>
		public float PointBSource
		{
			get
			{
				return floatMembers[POINT_B_SOURCE];
			}
			set
			{
				Setter(POINT_B_SOURCE, value);
			}
		}
		/// <summary>
		/// Cílová hodnota v bodě A
		/// </summary>
		public float PointATarget
		{
			get
			{
				return floatMembers[POINT_A_TARGET];
			}
			set
			{
				Setter(POINT_A_TARGET, value);
			}
		}
		/// <summary>
		/// Cílová hodnota v bodě B
		/// </summary>
		public float PointBTarget
		{
			get
			{
				return floatMembers[POINT_B_TARGET];
			}
			set
			{
				Setter(POINT_B_TARGET, value);
			}
		}

		/// <summary>
		/// Definice objektu bez rozliseni typu 3, 4 a 5
		/// </summary>
		public UserCalibration(Configuration parentConfiguration) : base(parentConfiguration)
		{
			// The defaults map A (0 to 0) and B (1 to 1), so the starting recalculation is the
			// identity.
			boolMembers.Add(ENABLED, false);
			floatMembers.Add(POINT_A_SOURCE, 0);
			floatMembers.Add(POINT_B_SOURCE, 1);
			floatMembers.Add(POINT_A_TARGET, 0);
			floatMembers.Add(POINT_B_TARGET, 1);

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
		/// The list is empty, so Validate always returns true.
		/// </summary>
		private readonly string[] validatedProperties = new string[]
		{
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
				// No rule is enforced for the calibration points, and every case returns null.
				case UserCalibration.POINT_A_SOURCE:
					{
						break;
					}
				case UserCalibration.POINT_B_SOURCE:
					{
						break;
					}
				case UserCalibration.POINT_A_TARGET:
					{
						break;
					}
				case UserCalibration.POINT_B_TARGET:
					{
						break;
					}
			}

			return error;
		}
		#endregion
	}
}
