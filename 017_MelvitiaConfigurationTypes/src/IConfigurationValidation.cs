/*
 * Contract for validating a configuration: clear errors, then check each property's validation
 * message.
 */
namespace Melvitia.Configuration.Types
{
    public interface IConfigurationValidation
    {
        ValidationError ValidationError { get; set; }

        bool Validate();

        string GetValidationError(string aPropertyName, ValidationType aValidationType);
    }
}
