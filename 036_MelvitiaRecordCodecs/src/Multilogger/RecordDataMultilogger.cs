namespace Melvitia.RecordCodecs.Multilogger
{
    /// <summary>
    /// Adds nothing to RecordData; a separate type keeps Multilogger records distinguishable while
    /// sharing the common record format.
    /// </summary>
    public class RecordDataMultilogger : RecordData
    {
        public RecordDataMultilogger()
        { }
    }
}
