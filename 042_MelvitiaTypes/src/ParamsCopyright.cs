namespace Melvitia.Types
{
    /// <summary>
    /// Who the program's copyright names, shown in its about texts.
    /// </summary>
    public class ParamsCopyright
    {
        public string CompanyName { get; private set; }

        public string Web { get; private set; }

        public ParamsCopyright(string companyName, string web)
        {
            CompanyName = companyName;
            Web = web;
        }
    }
}
