namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Context of a validation: a check of the whole class, of one value typed in the UI, or of a value's pattern only.
    /// </summary>
    public enum ValidationType
    {
        globalClassValidation,
        userInterfaceValidation,
        patternValidation,
    }
}
