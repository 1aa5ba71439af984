namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// A ULogger modem event in a record; the database storers skip it (006 CdbDataStorer).
    /// </summary>
    public class ModemSampleULogger : ULogger.SampleULogger
    {
        public override DataTypeEnum DataType
        {
            get { return DataTypeEnum.String; }
        }
    }
}
