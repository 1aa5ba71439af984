namespace Melvitia.RecordCodecs.RSLogger
{
    /// <summary>
    /// Adds no members to RecordData; RSLogger records get their own type so they stay
    /// distinguishable by type.
    /// </summary>
    public class RecordDataRSLogger : RecordData
    {
        public RecordDataRSLogger()
        { }
    }
}
