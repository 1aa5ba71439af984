/*
 * Declares no members; a variable of this type defaults to 0.
 */
namespace CalleLia.Types.AutoReport
{
    public enum AutoReportType
    {
    }
}
