/*
 * Base model that exposes validation to WPF binding through IDataErrorInfo and to configuration
 * checks through IConfigurationValidation; by default it reports no errors.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Melvitia.Configuration.Types;

#endregion

namespace Melvitia.Turtle.Main
{
	[Serializable]
	public class ModelBaseValidation : ModelBase, IDataErrorInfo, IConfigurationValidation
	{
		[XmlIgnore]
		public string this[string columnName]
		{
			// Binding asks once per property, and a null result means the field shows no error;
			// subclasses can override GetValidationError to supply messages.
			get { return GetValidationError(columnName, ValidationType.userInterfaceValidation); }
		}

		[XmlIgnore]
		public ValidationError ValidationError { get; set; }

		public ModelBaseValidation()
		{
			this.ValidationError = new ValidationError();
		}

		[XmlIgnore]
		public virtual string Error
		{
			get { return null; }
		}


		public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
		{
			return null;
		}

		/// <summary>
		/// Clears earlier errors and reports the model as valid; overrides can add entries to
		/// ErrorList.
		/// </summary>
		public virtual Boolean Validate()
		{
			ValidationError.ErrorList.Clear();

			return true;
		}
	}
}
