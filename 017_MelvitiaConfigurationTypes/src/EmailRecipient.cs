using System.ComponentModel;
using System.Xml.Serialization;
using Melvitia.Types;

namespace Melvitia.Configuration.Types
{
	[System.Serializable()]
	public class EmailRecipient : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
	{
		private const string ADDRESS = "Address";

		public string Address { get { return stringMembers[ADDRESS]; } set { Setter(ADDRESS, value); } }

		/// <summary>
		/// Свойства, подлежащие валидации.
		/// </summary>
		private readonly string[] validatedProperties = { ADDRESS };

		//Конструктор
		public EmailRecipient(Configuration parentConfiguration) : base(parentConfiguration)
		{
			stringMembers.Add(ADDRESS, "");
			
			ValidationError = new ValidationError();
		}

		#region IDataErrorInfo Members

		[XmlIgnore]
		public string Error { get { return null; } }

		[XmlIgnore]
		public string this[string propertyName] { get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); } }

		#endregion IDataErrorInfo Members

		[XmlIgnore]
		public ValidationError ValidationError { get; set; }
		
		/// <summary>
		/// Метод, выполняющий валидацию в соответствии с правилами, заданными в функции GetValidationError(string aPropertyName, ValidationType aType).
		/// </summary>
		/// <returns> Возвращает, истинное значение, если вся модель конфигурации прошла проверку, и ложный, если есть хотя бы одна неправильная конфигурация.</returns>
		public virtual bool Validate()
		{
			//Очищаем внутrеннюю коллекцию ошибок.
			ValidationError.ErrorList.Clear();

			return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
		}

		public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
		{
			string error = null;

			switch (aPropertyName)
			{
				case ADDRESS:
					error = ConfigurationValidation.ValidateEmailSyntax(Address, 40);
				break;
			}
			return error;
		}
	}
}
