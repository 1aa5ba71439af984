namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Returns the error text for a property, or null when it is valid.
    /// </summary>
    public delegate string ValidationProcedure(string aPropertyName, ValidationType aValidationType);
}
