/*
 * A plain settings holder with no logic: a prefix, a separator, a starting year and a count of
 * future years.
 */
namespace CalleLia.VM
{
    public class YearCompoundObjectNameCfg
    {
        public string Prefix { get; set; }
        public int FromYear { get; set; }
        public int FutureYearsCnt { get; set; }
        public string Separator { get; set; }
    }
}
