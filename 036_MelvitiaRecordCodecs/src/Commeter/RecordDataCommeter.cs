namespace Melvitia.RecordCodecs.Commeter
{
    /// <summary>
    /// Adds no members to RecordData; the distinct type exists so Commeter records can be told
    /// apart from the other logger families.
    /// </summary>
    public class RecordDataCommeter : RecordData
    {
        public RecordDataCommeter()
        { }
    }
}
