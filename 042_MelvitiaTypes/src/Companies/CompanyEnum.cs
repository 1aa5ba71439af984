namespace Melvitia.Types.Companies
{
    /// <summary>
    /// The company a program runs for.
    /// </summary>
    public enum CompanyEnum
    {
        melvitia
    }
}
